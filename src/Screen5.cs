/*
 * Runs the slime-mixing scene, in which the bowl's mix is poured out, the hand mixes it, and then
 * the finished slime and the end buttons appear. Start picks the bowl and click sprites and the
 * mesh frame from the colour chosen in GameManager. BowlClick tips the bowl, and its tween
 * completion calls DOExtractFromBowl. HandCall then starts ChangeRotation, which reveals the
 * slime, adds a temporary glow for one colour, and after five more seconds calls BtnCall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;

public class Screen5 : MonoBehaviour

{
    /// <summary>
    /// Both sprite arrays are indexed by ItemColorSelect - 1, so a selection of 3 uses element 2;
    /// each array needs an entry for every selectable colour.
    /// </summary>
    public Sprite[] BowlColorLayer;
    public Sprite[] ColorSpriteClick;
    public GameObject SlimeActive;
    public Anima2D.SpriteMeshAnimation m_SpriteMesh;
    GameObject containInstance;
    public GameObject[] Btns;
    /// <summary>
    /// Makes sure BtnCall requests the ad only once for each instance of this component.
    /// </summary>
    bool showAds;

    void Start()
    {
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = BowlColorLayer[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = ColorSpriteClick[GameManager.Instance.ItemColorSelect - 1];
        // The animated slime mesh uses the same zero-based colour index, so its frame matches the
        // bowl sprites.
        m_SpriteMesh.frame = GameManager.Instance.ItemColorSelect - 1;
        SlimeActive.SetActive(false);
        showAds = false;
    }

    void Update()
    {
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ADMETHODS.LoadScene("SlimeSelection");
        }
    }


  

    void BowlClick()
    {
        // All four bowl tweens start together: a 1 second move to (-2, 2), a 0.6 second tilt of
        // -65 degrees added to the current Z rotation, and a 1 second shrink to 0.7, whose
        // completion starts the pour.
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-2.0f, 2.0f, 0f), 1f, false);
        GameObject.Find("Bowl").transform.DORotate(new Vector3(0f, 0f, -65f), 0.6f, RotateMode.LocalAxisAdd); 
        GameObject.Find("Bowl").transform.DOScale(0.7f, 1f).OnComplete(DOExtractFromBowl);
        // Turning off the bowl's button stops a second click from stacking another set of tweens
        // on the bowl.
        GameObject.Find("Bowl").GetComponent<cs2dButton>().enabled = false;
        GameObject.Find("HandHint").transform.DOLocalMove(new Vector3(-2.0f, -12.0f, 0f), 1f, false);
    }

    void DOExtractFromBowl()
    {
        // Moving MBMix2 under Bottom before the jump makes its local target (0, -1.4) relative to
        // Bottom rather than to its old parent.
        GameObject.Find("MBMix2").transform.SetParent(GameObject.Find("Bottom").transform);
        GameObject.Find("MBMix2").transform.DOLocalJump(new Vector3(0.0f,-1.4f, 0.0f), 3.0f, 1, 1f, false);
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 23;
        // Adding +65 degrees cancels the -65 degree tilt the bowl was given.
        GameObject.Find("MBMix2").transform.DORotate(new Vector3(0f, 0f, 65f), 0.8f, RotateMode.LocalAxisAdd);
        GameObject.Find("MBMix2").transform.DOScale(1f, 1f);
        // The bowl leaves only after the 1 second jump has ended, and Hand121 comes in half a
        // second after that.
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-12f, 2f, 0f), 1f, false).SetDelay(1f);
        GameObject.Find("Hand121").transform.DOLocalMove(new Vector3(0.0f, -2.5f, 0.0f), 1f, false).SetDelay(1.5f);
    }


    public void HandCall()
    {
        GameObject.Find("SlimeMixing").GetComponent<AudioSource>().Stop();
        StartCoroutine(ChangeRotation());

    }

    IEnumerator ChangeRotation()
    {
        // Timeline: 1 second after HandCall the slime is shown, and 5 seconds later the buttons
        // appear, so the buttons appear 6 seconds after the call.
        yield return new WaitForSeconds(1f);
        if (GameManager.Instance.ItemColorSelect == 5)
        {
            GlowingBtn();
        }
        SlimeActive.SetActive(true);
        GameObject.Find("MBMix3").SetActive(false);
        m_SpriteMesh.frame = GameManager.Instance.ItemColorSelect - 1;
        yield return new WaitForSeconds(5f);
        BtnCall();

    }


    public void GlowingBtn()
    {
        StartCoroutine(GlowBtn());
    }
    public IEnumerator GlowBtn()
    {
        // For 4 seconds the camera's Bloom and ValueLoops are switched on and both backgrounds are
        // tinted to (0.4, 0.3, 0.4); after that they return to white and the effects are switched
        // off.
        Camera.main.GetComponent<Bloom>().enabled = true;
        Camera.main.GetComponent<ValueLoops>().enabled = true;
        GameObject.Find("BgT").GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.3f, 0.4f, 1f);
        GameObject.Find("BgB").GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.3f, 0.4f, 1f);
        yield return new WaitForSeconds(4f);
        GameObject.Find("BgT").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        GameObject.Find("BgB").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
        Camera.main.GetComponent<Bloom>().enabled = false;
        Camera.main.GetComponent<ValueLoops>().enabled = false;
    }



    private void BtnCall()

    {

        // Btns must hold at least three elements.
        Btns[0].SetActive(true);
        Btns[1].SetActive(true);
        Btns[2].SetActive(true);
        if(showAds == false)
        {
            showAds = true;
            AdsHandler.Instance.ShowUnityAd();
        }
    }



    public void Home()
    {
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.LoadScene("StartScreen1");
    }




    public void Rate()
    {
        SoundManager.PlaySfx("SlimePunch");
        // Opens the store listing URL built from this app's Application.identifier.
        ADMETHODS.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void Back()
    {
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.LoadScene("SlimeSelection2");
    }

}
