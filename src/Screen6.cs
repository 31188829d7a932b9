/*
 * Runs a tapping minigame in which each tap on one of two box colliders sends a hand to press the
 * slime, and 30 presses end the round. Update raycasts each click; a hit on Box1 drives Hand2 and
 * a hit on Box2 drives Hand1. In both cases a fading fingerprint sprite is spawned under ClickSet,
 * MBMix1 is squashed, and the progress bar is advanced. Tween completion callbacks switch the
 * jelly effect on MBMix3 on and off, and they clear each hand's busy flag. When the count is full,
 * BtnCall slides in the end buttons and requests an ad once.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class Screen6 : MonoBehaviour
{

    public GameObject clickIns;
    public GameObject ins;
    GameObject genInstance;
    GameObject containInstance;
    /// <summary>
    /// Taps are processed only while this is true; it is cleared when the round finishes and set
    /// again by ResetItems.
    /// </summary>
    bool isClickSpawn;
    /// <summary>
    /// Counts presses from 0 to 30, and the progress bar fill is this count divided by 30.
    /// </summary>
    int count;
    public Sprite[] SingleFinger;
    public Sprite[] MultiFinger;
    /// <summary>
    /// Each flag blocks new presses on its hand until the squash tween for that hand completes,
    /// about 2.5 seconds after the tap.
    /// </summary>
    bool isHandOneBusy;
    bool isHandTwoBusy;
    bool showAds;

    void Start()
    {

        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = FindObjectOfType<ImageCollection>().BaseImage[GameManager.Instance.ItemColorSelect - 1];
        isClickSpawn = true;
    }



    void Update()
    {
        if (isClickSpawn == true)
        {
            if (Input.GetMouseButtonDown(0))

            {
                // The z coordinate is set to zero so the spawned print and the hand target lie in
                // the 2D plane.
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                mousePos.z = 0.0f;
                if (Physics.Raycast(ray, out hit, 100.0f))
                {
                    // Once 30 presses are reached, the next click that hits any collider within
                    // 100 units takes the else branch and ends the round.
                    if(count < 30)
                    {
                        if (hit.collider.name == "Box1")
                        {
                            // Box1 timeline: from 0 to 0.5 seconds Hand2 moves in and the print
                            // fades to opaque white; at 0.5 seconds the jelly effect starts and
                            // MBMix1 shrinks to 0.6; at 1.5 seconds Hand2 has risen 1.4 units, the
                            // jelly effect stops, the print shrinks to 0 and MBMix1 grows back; at
                            // 2.5 seconds the hand becomes free again.
                            if (isHandOneBusy == false)
                            {
                                isHandOneBusy = true;
                                containInstance = Instantiate(clickIns, mousePos, Quaternion.identity, GameObject.Find("ClickSet").transform);
                                // Box1 uses the multi-finger print, and Box2 uses the
                                // single-finger print.
                                containInstance.GetComponent<SpriteRenderer>().sprite = MultiFinger[GameManager.Instance.ItemColorSelect - 1];
                                containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1.0f, 1.0f, 1.0f, 1.0f), 0.5f);
                                GameObject.Find("Hand2").transform.DOLocalMove(mousePos, 0.5f, false).OnComplete(JellyMove);
                                GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(mousePos.x, mousePos.y + 1.4f, 0.0f), 1f, false).SetDelay(0.5f).OnComplete(JellyOff);
                                containInstance.GetComponent<SpriteRenderer>().sortingOrder = 67;

                                containInstance.transform.DOScaleX(0.7f, 0.1f).SetDelay(0.5f);
                                containInstance.transform.DOScaleY(0.7f, 1f).SetDelay(0.5f);

                                GameObject.Find("MBMix1").transform.DOScale(new Vector3(0.6f, 0.6f, 0.0f), 1f).SetDelay(0.5f);
                                containInstance.transform.DOScale(0.0f, 1f).SetDelay(1.5f);
                                GameObject.Find("MBMix1").transform.DOScale(new Vector3(0.7f, 0.7f, 0.0f), 1f).SetDelay(1.5f).OnComplete(HandOneNotBusy);
                                count = count + 1;
                                // For example, the 15th press fills the bar to 15 / 30 = 0.5 over
                                // 0.5 seconds.
                                GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(count / 30f, 0.5f);
                                
                            }
                        }
                        else if (hit.collider.name == "Box2")
                        {
                            // Box2 follows the Box1 timing, but Hand1 rises 2 units and the print
                            // grows to 0.5 before it vanishes in 0.5 seconds.
                            if (isHandTwoBusy == false)
                            {
                                isHandTwoBusy = true;
                                containInstance = Instantiate(clickIns, mousePos, Quaternion.identity, GameObject.Find("ClickSet").transform);
                                containInstance.GetComponent<SpriteRenderer>().sprite = SingleFinger[GameManager.Instance.ItemColorSelect - 1];
                                containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1.0f, 1.0f, 1.0f, 1.0f), 0.5f);

                                // As with Box1, the hand turns the jelly on when it arrives and off
                                // when it has risen.
                                GameObject.Find("Hand1").transform.DOLocalMove(mousePos, 0.5f, false).OnComplete(JellyMove);
                                GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(mousePos.x, mousePos.y +2f, 0.0f), 1f, false).SetDelay(0.5f).OnComplete(JellyOff);
                                GameObject.Find("MBMix1").transform.DOScale(new Vector3(0.6f, 0.6f, 0.0f), 1f).SetDelay(0.5f);
                                containInstance.transform.DOScale(0.5f, 1f).SetDelay(0.5f);
                                containInstance.transform.DOScale(0.0f, 0.5f).SetDelay(1.5f);
                                GameObject.Find("MBMix1").transform.DOScale(new Vector3(0.7f, 0.7f, 0.0f), 1f).SetDelay(1.5f).OnComplete(HandTwoNotBusy);
                                count = count + 1;
                                GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(count / 30f, 0.5f);
                               
                            }
                        }
                    }
                    else
                    {
                        // Stopping taps before the clear-out means no new prints are added while
                        // the ClickSet children are destroyed.
                        isClickSpawn = false;
                        // Destroy takes effect at the end of the frame, so childCount stays the
                        // same during this loop and every child is reached.
                        for(int i = 0; i < GameObject.Find("ClickSet").transform.childCount; i++)
                        {
                            Destroy(GameObject.Find("ClickSet").transform.GetChild(i).gameObject);
                        }
                        BtnCall();
                    }
                }
            }
        }
        // Escape is checked whether or not taps are enabled.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ADMETHODS.LoadScene("SlimeSelection");
        }
    }


    void HandOneNotBusy()
    {
        isHandOneBusy = false;
    }

    void HandTwoNotBusy()
    {
        isHandTwoBusy = false;
    }

    void JellyMove()
    {
        GameObject.Find("MBMix3").GetComponent<_2dxFX_Jelly>().enabled = true;
    }

    void JellyOff()
    {
        GameObject.Find("MBMix3").GetComponent<_2dxFX_Jelly>().enabled = false;
    }



    public void BtnCall()

    {
        

        // RestBtn snaps to the origin after 1.5 seconds; at 2.5 seconds Home, Rate and Back slide
        // to y = -3 at x = 1.2, 0 and -1.2.
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(0.0f, 0.0f, 0f), 0.1f, false).SetDelay(1.5f);
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(1.2f, -3f, 0f), 1f, false).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-0f, -3.0f, 0f), 1f, false).SetDelay(2.5f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(-1.2f, -3f, 0f), 1f, false).SetDelay(2.5f);
        // The showAds flag ensures only one ad request is made for each instance of this
        // component.
        if(showAds == false)
        {
            showAds = true;
            AdsHandler.Instance.ShowUnityAd();
        }
    }

    /// <summary>
    /// Puts the round back to its starting state: it hides RestBtn at y = -13, returns both hands
    /// to their start positions, empties the bar, and enables taps again.
    /// </summary>
    void ResetItems()
    {
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(0.0f, -13.0f, 0f), 0.1f, false);
        GameObject.Find("Hand1").transform.localPosition = new Vector3(-2.15f, -1.0f);
        GameObject.Find("Hand2").transform.localPosition = new Vector3(2.15f, -1.0f);
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(0.0f, 0.1f);
        count = 0;
        isClickSpawn = true;

    }

    


    public void NextActivity()
    {
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.LoadScene("SMScene11stick");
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
