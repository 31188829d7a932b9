/*
 * Runs one slime-making scene as a chain of tap-driven steps: glue, hand wash, shaving cream,
 * colour choice, colour drop, mixing, then a timed loading transition. Each step ends by moving
 * its own tool off screen and bringing the next tool or panel in. Scene objects are looked up by
 * name with GameObject.Find on every use, so renaming one breaks the step that uses it. The
 * isclick flag is shared by the glue, hand-wash and colour-selection handlers, so one action in
 * progress blocks the others. FadeScreen fades the images of the loading canvas that NextScene
 * creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SlimeScene2 : MonoBehaviour
{

    
    public GameObject LoadingScene;
    public GameObject mixingBar;

    /// <summary>
    /// count gates CallGlue; clickGlueCount and clickcountWash count taps in the glue and wash
    /// steps and set how far BGlue and BHWash are scaled.
    /// </summary>
    int count, clickGlueCount, clickcountWash , clickcountShave;
    /// <summary>
    /// isclick is the shared busy flag; ShaveClick is true while the cream is being sprayed, and
    /// Update grows BSHCream only then.
    /// </summary>
    bool isclick, ShaveClick;


    public GameObject ColorPanel;
    /// <summary>
    /// These sprite arrays and ColorGradient are indexed by the 1-based colour number minus one, so
    /// each needs one entry per selectable colour.
    /// </summary>
    public Sprite[] ColorBotle;
    public Sprite[] ColorSplash;
    public Sprite[] SemiFinalLayer;
    public Sprite[] FinalLayer;
    public Color[] ColorGradient;



    void Awake()
	{

	}

	void OnDisable ()
	{
		
	}

	void Start ()
	{

		LoadingScene.SetActive (false);
        HandHitCount = 0;


        count = 0;
        clickGlueCount = 0;
        isclick = false;
        ShaveClick = false;
        mixingBar.SetActive(false);

        AdsHandler.Instance.LoadIntestitialApplovin();

      
    }

	void RemoveScreen ()
	{
		LoadingScene.SetActive (false);
		GameObject.Find ("HeartParticle (2)").GetComponent<ParticleSystem> ().Play ();
	}

	void LoadToFailAd ()
	{
		GameObject.Find ("HeartParticle (1)").GetComponent<ParticleSystem> ().Play ();
	}

	void Update ()
	{

        if(ShaveClick)
        {
            // Grows the cream by 0.008 per frame; with unit parent scale, a scale starting at 0
            // reaches 1 after 125 frames, and then the can leaves, its button is disabled and the
            // colour panel opens.
            if(GameObject.Find("BSHCream").transform.localScale.x <1)
            {
               
                GameObject.Find("BSHCream").transform.localScale = new Vector2(GameObject.Find("BSHCream").transform.lossyScale.x + 0.008f, GameObject.Find("BSHCream").transform.lossyScale.y + 0.008f);
            }
            else
            {
                GameObject.Find("SHCream").transform.DOLocalMove(new Vector2(-12,0), 1).SetDelay(0.5f);
                GameObject.Find("SHCream").GetComponent<cs2dButton>().enabled = false;
                ColorPanel.SetActive(true);
                GameObject.Find("HeartParticle").GetComponent<ParticleSystem>().Play();

                ShaveClick = false;
            }
        }
       

        if (Input.GetKey(KeyCode.Escape))
        {

        }
	}


    public void CallGlue()
    {
        // The glue hand's tween and sound start only when count is exactly 2; later calls keep
        // counting and trigger nothing.
        count++;
        if(count==2)
        {
            GameObject.Find("GlueHand").GetComponent<DOTweenAnimation>().DOPlay();
            GameObject.Find("Glue").GetComponent<AudioSource>().PlayDelayed(1);
        }
    }

    /// <summary>
    /// Runs only when started as a coroutine. Each tap scales BGlue to 0.33 times the tap count
    /// (0.33, then 0.66); the second tap also sends the glue hand away and brings the wash bottle
    /// in after 1.5 seconds.
    /// </summary>
    IEnumerator GlueHandClick()
    {
        if (isclick == false)
        {
            isclick = true;
            clickGlueCount++;
            GameObject.Find("GlueHand").GetComponent<cs2dButton>().enabled = false;
            if (clickGlueCount < 3)
            {
                GameObject.Find("BGlue").transform.DOScale(0.33f * clickGlueCount, 0.5f).SetDelay(0.5f);
                // Six yoyo loops of a 30-degree local turn end back at the starting angle.
                GameObject.Find("GlueHand").transform.DORotate(new Vector3(0, 0, 30), 0.3f, RotateMode.LocalAxisAdd).SetLoops(6, LoopType.Yoyo);
                GameObject.Find("GlueParticle").GetComponent<ParticleSystem>().Play();
                SoundManager.PlaySfx("Glue");

                if (clickGlueCount == 2)
                {
                    GameObject.Find("GlueHand").transform.DOLocalMove(new Vector2(-12, 0), 1).SetDelay(1.5f);
                    GameObject.Find("HWHand").transform.DOLocalMove(new Vector2(2.71f, 0.14f), 1).SetDelay(1.5f);
                    GameObject.Find("HandWash").GetComponent<AudioSource>().PlayDelayed(2.5f);
                    GameObject.Find("HeartParticle").GetComponent<ParticleSystem>().Play();

				}

                // isclick stays set for these 2 seconds, so taps on any of the guarded handlers
                // are ignored meanwhile.
                yield return new WaitForSeconds(2);
                isclick = false;
                GameObject.Find("GlueHand").GetComponent<cs2dButton>().enabled = true;

            }

        }

    }
    /// <summary>
    /// Same pattern as the glue step: BHWash scales to 0.33 then 0.66, and the second tap sends the
    /// bottle right and brings the shaving cream can in.
    /// </summary>
    IEnumerator HandWashClick()
    {
        if (isclick == false)
        {
            isclick = true;
            clickcountWash++;
            GameObject.Find("HWHand").GetComponent<cs2dButton>().enabled = false;
            if (clickcountWash < 3)
            {
                GameObject.Find("HWHand").transform.DORotate(new Vector3(0, 0, 10), 0.3f, RotateMode.LocalAxisAdd).SetLoops(4, LoopType.Yoyo).SetEase(Ease.InOutQuint);
                GameObject.Find("BHWash").transform.DOScale(0.33f * clickcountWash , 0.5f).SetDelay(0.5f);

                GameObject.Find("HWHand").GetComponent<Animator>().SetTrigger("Spray1");
                GameObject.Find("HWPart").GetComponent<ParticleSystem>().Play();

                    SoundManager.PlaySfx("oil");

                if (clickcountWash == 2)
                {

                    GameObject.Find("HWHand").transform.DOLocalMove(new Vector2(12, 0), 1).SetDelay(1.5f);
                    GameObject.Find("SHCream").transform.DOLocalMove(new Vector2(-2.71f, 0.14f), 1).SetDelay(1.5f);
                    GameObject.Find("ShavingCream").GetComponent<AudioSource>().PlayDelayed(2);
                    GameObject.Find("HeartParticle").GetComponent<ParticleSystem>().Play();

				}

                yield return new WaitForSeconds(2);
                isclick = false;
                GameObject.Find("HWHand").GetComponent<cs2dButton>().enabled = true;
            }

        }
    }

    /// <summary>
    /// Tilts the can, starts its particles and sets ShaveClick; HandShakeup reverses the tilt and
    /// clears the flag, so the cream grows only between the two calls.
    /// </summary>
    void HandShaveClick()
    {
        if (ShaveClick == false)
        {
            ShaveClick = true;
            GameObject.Find("SHCream").transform.Rotate(new Vector3(0, 0, -15), Space.Self);
            GameObject.Find("ShCreamParticle").GetComponent<ParticleSystem>().Play();

            GameObject.Find("SHCream").GetComponent<Animator>().SetTrigger("Spray1");
            SoundManager.PlaySfx("shavingCream");
        }

    }

    void HandShakeup()
    {
        GameObject.Find("ShCreamParticle").GetComponent<ParticleSystem>().Stop();
        GameObject.Find("SHCream").transform.Rotate(new Vector3(0, 0, 15), Space.Self);
        ShaveClick = false;
        SoundManager.StopSfx();

    }


    /// <summary>
    /// Stores the 1-based choice on GameManager for ColorDrop to read; ColorSelect clears isclick
    /// after about 1.1 seconds (0.5 + 0.6).
    /// </summary>
    public void colorBottleSelection(int num)
    {
        if (isclick == false)
        {
            isclick = true;
            GameManager.Instance.ItemColorSelect = num;
            StartCoroutine(ColorSelect(num));
            SoundManager.PlaySfx("SlimePunch");
        }
    }
    IEnumerator ColorSelect(int num)
    {
            GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(6, 1.5f), 0.5f).SetEase(Ease.InBack);
        yield return new WaitForSeconds(0.5f);

        // Sprites swap while the bottle is off to the side; num 3 uses index 2 of each array.
        GameObject.Find("BotleColor").GetComponent<SpriteRenderer>().sprite = ColorBotle[num - 1];
            GameObject.Find("BSplash").GetComponent<SpriteRenderer>().sprite = ColorSplash[num - 1];
            GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = SemiFinalLayer[num - 1];
            GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = FinalLayer[num - 1];
            GameObject.Find("MBMix11").GetComponent<SpriteMask>().sprite = FinalLayer[num - 1];


            GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(2.3f, 0.5f), 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.6f);
            isclick = false;

    }

    public void ColorDrop()
    {
        GameObject.Find("BotleColor").transform.DORotate(new Vector3(0, 0, 65), 0.6f, RotateMode.LocalAxisAdd);
        GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(2 , 0), 0.5f).SetEase(Ease.InBack);

        // Colours below 10 tint the one shared particle system, e.g. selection 4 uses
        // ColorGradient[3]; higher numbers play a separate object named ColorDropParticle plus the
        // number, such as ColorDropParticle12, which must exist in the scene.
        if(GameManager.Instance.ItemColorSelect < 10)
        {
            

            ParticleSystem ps1 = GameObject.Find("ColorDropParticle").GetComponent<ParticleSystem>();
            ps1.startColor = ColorGradient[GameManager.Instance.ItemColorSelect - 1];

            ps1.Play();
            SoundManager.PlaySfx("oil", 1f);
        }
        else
        {
            GameObject.Find("ColorDropParticle"+ GameManager.Instance.ItemColorSelect).GetComponent<ParticleSystem>().Play();
        }


        // Timed from this call: the splash grows at 1.5 s, the bottle untilts and leaves at 3 s,
        // and the mixing hand drops in at 4 s, after which the mixing bar appears.
        GameObject.Find("BotleColor").transform.DORotate(new Vector3(0, 0, -65), 0.6f, RotateMode.LocalAxisAdd).SetDelay(3);
        GameObject.Find("BotleColor").transform.DOLocalMove(new Vector2(12, 0), 1).SetEase(Ease.InBack).SetDelay(3);
        GameObject.Find("BSplash").transform.DOScale(1, 1).SetDelay(1.5f);
        GameObject.Find("MHand1").transform.DOLocalMove(new Vector2(0, -2.5f), 1).SetEase(Ease.InBack).SetDelay(4).OnComplete(()=> MixBarActive());
        GameObject.Find("MBMix").transform.DOScale(1, 0.1f).SetDelay(4);
        GameObject.Find("MixingTime").GetComponent<AudioSource>().PlayDelayed(2);
        PanelOff();

    }

    void MixBarActive()
    {
        mixingBar.SetActive(true);
    }


    public void PanelOff()
    {
        ColorPanel.SetActive(false);
    }

    public void PanelOn()
    {
        ColorPanel.SetActive(true);
    }

    public Sprite[] Mixanim;
    int HandHitCount;
    bool handHits;
    /// <summary>
    /// Each tap while Animator Mix is false shows the next Mixanim frame; handHits and the disabled
    /// button stay until HandsOff resets them. Once 8 frames are shown, a tap fades MBMix1 to
    /// opaque white and slides NextBtn in.
    /// </summary>
    void HandHit()
    {
        if(handHits == false)
        {
            handHits = true;
            GameObject.Find("MHand").GetComponent<cs2dButton>().enabled = false;
            if (HandHitCount < 8)
            {
                if (GameObject.Find("MHand").GetComponent<Animator>().GetBool("Mix") == false)
                {
                    GameObject.Find("MBMix").GetComponent<SpriteRenderer>().sprite = Mixanim[HandHitCount];
                    HandHitCount++;
                    GameObject.Find("MHand").GetComponent<Animator>().SetBool("Mix", true);
                    

                }

            }
            else
            {
                GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 1);
                GameObject.Find("NextBtn").transform.DOLocalMove(new Vector2(2.19f, -2.13f), 1).SetDelay(1);
            }
        }
    }


    public void HandsOff()
    {
        GameObject.Find("MHand").GetComponent<Animator>().SetBool("Mix", false);
        GameObject.Find("MHand").GetComponent<cs2dButton>().enabled = true;
        handHits = false;
    }

    /// <summary>
    /// Increments before indexing, so from 7 it shows Mixanim[8]; this path needs nine sprites.
    /// </summary>
    public void ChangeImage()
    {
        if (HandHitCount < 8)
        {
            HandHitCount++;
            GameObject.Find("MBMix").GetComponent<SpriteRenderer>().sprite = Mixanim[HandHitCount];


        }
    }

    public void HideBar()
    {
        mixingBar.SetActive(false);
    }


    /// <summary>
    /// LoadingCanvas must sit in a Resources folder and carry FadeScreen; the scene loads about 1.9
    /// seconds after this starts, once the 1.4-second fade-out has run.
    /// </summary>
    IEnumerator NextScene()
    {
        LoadingScene.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        GameObject Loadingobj = Instantiate(Resources.Load("LoadingCanvas")) as GameObject;
        Loadingobj.GetComponent<FadeScreen>().FadeInLoadingScreen(0.1f);

        AdsHandler.Instance.ShowIntestitialAdmob();

        yield return new WaitForSeconds(0.4f);
        Loadingobj.GetComponent<FadeScreen>().FadeOutLoadingScreen(1.4f);


        SoundManager.PlaySfx("SlimePunch");

        yield return new WaitForSeconds(1.4f);
        ADMETHODS.LoadScene("SlimeSelection2");
    }

}

/// <summary>
/// Both paths, Panel/LoadingImg and its child Image, must exist under this object with UI Images
/// for the lookups to succeed.
/// </summary>
public class FadeScreen : MonoBehaviour
{
   
    public void FadeOutLoadingScreen(float time)
    {

         gameObject.transform.Find("Panel/LoadingImg").GetComponent<UnityEngine.UI.Image>().DOFade(0f, time);
         gameObject.transform.Find("Panel/LoadingImg/Image").GetComponent<UnityEngine.UI.Image>().DOFade(0.0f, time);

    }
    public void FadeInLoadingScreen(float time)
    {
        gameObject.transform.Find("Panel/LoadingImg").GetComponent<UnityEngine.UI.Image>().DOFade(1, time);
        gameObject.transform.Find("Panel/LoadingImg/Image").GetComponent<UnityEngine.UI.Image>().DOFade(1, time);
     

    }






   
}
