/*
 * Runs a slime-making screen in three stages. A bowl tips and its mix is moved into place, then a
 * tapping stage begins in which touches on the Box colliders add coloured pieces and fill a
 * progress bar, and once 50 pieces are in, a further touch bursts the big slime into five flying
 * pieces. State is shared across methods through count, isClickSpawn and the 1-based colour choice
 * in GameManager.Instance.ItemColorSelect. Every scene object is looked up by name on each call,
 * so all the named objects must exist. Nothing spawns until BarActive or Rest sets isClickSpawn.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;



public class Screen4 : MonoBehaviour
{
    /// <summary>
    /// Each sprite array is indexed by GameManager.Instance.ItemColorSelect - 1, so the selection
    /// is 1-based and every array needs an entry for each colour. A selection of 0 gives index -1
    /// and throws.
    /// </summary>
    public Sprite[] BowlColorLayer;
    public Sprite[] ColorSpriteClick, FrontColorSpriteClick;
    public GameObject clickIns;
    public Sprite[] SlimeBigLayer;
    public GameObject Bar;

    /// <summary>
    /// count is the number of pieces added this round, capped at 50. isClickSpawn gates the tap
    /// handling in Update and is false until BarActive or Rest sets it.
    /// </summary>
    GameObject containInstance; bool isClickSpawn; int count; public GameObject ins;

    /// <summary>
    /// showAds turns true the first time BtnCall runs, so this component requests the ad at most
    /// once.
    /// </summary>
    GameObject genInstance; bool showAds;

    List<GameObject> touchList = new List<GameObject>();
    GameObject[] touchesOld;

    void Start()
    {
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = BowlColorLayer[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("MBMix3").GetComponent<SpriteRenderer>().sprite = SlimeBigLayer[GameManager.Instance.ItemColorSelect - 1];

        // The bar stays hidden until BarActive starts the tapping stage.
        Bar.SetActive(false);
        showAds = false;
    }
    Vector3 screenPoint;
    Vector3 offset;
    void Update()
    {
        TouchInArea();
        if (isClickSpawn)
        {
            if (Input.touchCount > 0)
            {
                touchesOld = new GameObject[touchList.Count];
                foreach (Touch t in Input.touches)
                {
                    Ray ray = Camera.main.ScreenPointToRay(t.position);
                    RaycastHit hit;
                    // The touch position has z 0, and the result's z is forced to 0 so spawned
                    // pieces lie on the sprite plane.
                    Vector3 pos = Camera.main.ScreenToWorldPoint(t.position);
                    pos.z = 0;

                    // Physics.Raycast only hits 3D colliders, so the boxes need 3D colliders
                    // within 100 units of the camera.
                    if (Physics.Raycast(ray, out hit, 100f))
                    {
                        // Only the Began phase counts, so a held or dragged finger adds a single
                        // piece.
                        if (t.phase == TouchPhase.Began)
                        {
                            offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y, 11f));
                            // The cap is checked before spawning. With count at 49, a tap spawns
                            // the 50th piece and count becomes 50. The next began touch that hits
                            // any collider then takes the else branch and ends the round.
                            if (count < 50)
                            {
                                // Box1 to Box3 use ColorSpriteClick and Box4 uses
                                // FrontColorSpriteClick. A hit on any other collider spawns
                                // nothing but still refreshes the bar and plays the sound.
                                if (hit.collider.name == "Box1" || hit.collider.name == "Box2" || hit.collider.name == "Box3")
                                {
                                    containInstance = Instantiate(clickIns, pos, Quaternion.identity, GameObject.Find("JelClickSet").transform);
                                    containInstance.GetComponent<SpriteRenderer>().sprite = ColorSpriteClick[GameManager.Instance.ItemColorSelect - 1];
                                    // Each piece tweens to an opaque white tint and a scale of 0.8
                                    // over half a second, starting from whatever the clickIns
                                    // prefab holds.
                                    containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.5f);
                                    containInstance.transform.DOScale(0.8f, 0.5f);

                                    count++;
                                }
                                else if (hit.collider.name == "Box4")
                                {
                                    containInstance = Instantiate(clickIns, pos, Quaternion.identity, GameObject.Find("JelClickSet").transform);
                                    containInstance.GetComponent<SpriteRenderer>().sprite = FrontColorSpriteClick[GameManager.Instance.ItemColorSelect - 1];
                                    containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.5f);
                                    containInstance.transform.DOScale(0.8f, 0.5f);

                                    count++;
                                }

                                // Dividing by 50f keeps this floating point, so 20 pieces give a
                                // fill of 0.4. Integer division would stay at 0 until count
                                // reached 50.
                                GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(count / 50f, 0.5f);
                                GameObject.Find("SlimePunch").GetComponent<AudioSource>().Play();
                            }
                            else
                            {
                                // Clearing the flag first stops later touches in this round from
                                // spawning. Rest sets it again.
                                isClickSpawn = false;
                                GameObject.Find("MBMix3").transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.InBack);

                                // Destroy takes effect at the end of the frame, so childCount does
                                // not shrink during the loop and every child is removed.
                                for (int i = 0; i < GameObject.Find("JelClickSet").transform.childCount; i++)
                                {
                                    Destroy(GameObject.Find("JelClickSet").transform.GetChild(i).gameObject);
                                }
                                // The rest button slides in 1.5 seconds later, after the burst has
                                // played, while the glow button is moved away.
                                GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(0, -4, 0), 0.1f).SetDelay(1.5f);

                                GameObject.Find("GlowBtn").transform.DOLocalMove(new Vector3(-11.5f, -1.8f, 0), 1f).SetDelay(0.1f);
                                Blast();
                                SoundManager.PlaySfx("SlimeBreak");
                                Bar.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
        // GetKeyDown is true only on the frame the key is pressed, so the scene load is requested
        // once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ADMETHODS.LoadScene("SlimeSelection");
        }
    }

    /// <summary>
    /// Tips the bowl by adding -65 degrees of local rotation, moving it and shrinking it to 0.7
    /// over one second, then chains into DOExtractFromBowl.
    /// </summary>
    void BowlClick()
    {
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-2, 2, 0), 1f);
        GameObject.Find("Bowl").transform.DORotate(new Vector3(0, 0, -65), 0.6f, RotateMode.LocalAxisAdd);
        GameObject.Find("Bowl").transform.DOScale(0.7f, 1f).OnComplete(DOExtractFromBowl);

        // Disabling the bowl's button keeps a second press from restarting the tween chain.
        GameObject.Find("Bowl").GetComponent<cs2dButton>().enabled = false;

        // The hand hint moves to local (-2, -12), below the bowl.
        GameObject.Find("HandHint").transform.DOLocalMove(new Vector3(-2, -12, 0), 1f);
    }

    void DOExtractFromBowl()
    {
        // Reparenting to Bottom makes the jump target below relative to Bottom. The mix then turns
        // +65 degrees, against the bowl's -65 tilt.
        GameObject.Find("MBMix2").transform.SetParent(GameObject.Find("Bottom").transform);
        GameObject.Find("MBMix2").transform.DOLocalJump(new Vector3(0, -1.4f, 0), 3, 1, 1);
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 23;
        GameObject.Find("MBMix2").transform.DORotate(new Vector3(0, 0, 65), 0.8f, RotateMode.LocalAxisAdd);
        GameObject.Find("MBMix2").transform.DOScale(1, 1f);

        // The bowl starts sliding away once the one-second jump is done, and Hand1 arrives half a
        // second after that.
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-12, 2, 0), 1f).SetDelay(1f);

        GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(0, -2.5f, 0), 1f).SetDelay(1.5f);
    }
    /// <summary>
    /// Begins the tapping stage: shows the bar, enables spawning in Update and stops the mixing
    /// sound.
    /// </summary>
    public void BarActive()
    {
        Bar.SetActive(true);
        isClickSpawn = true;
        GameObject.Find("SlimeMixing").GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Moves JelSet to the big slime and spawns five copies of ins under it, each making one jump
    /// of power 2 over one second to a random local offset.
    /// </summary>
    void Blast()
    {
        // JelSet is moved first so each copy starts at local zero and its jump target is an offset
        // from where the big slime stood.
        GameObject.Find("JelSet").transform.position = GameObject.Find("MBMix3").transform.position;
        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBigLayer[GameManager.Instance.ItemColorSelect - 1];
        // Each copy gets its own x band, from left to right: -3 to -1.5, -2 to -1, -0.5 to 0.5, 1
        // to 2, and 2 to 3. The pieces spread across the screen with some overlap.
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(-3, -1.5f), Random.Range(-1f, 1f), 0), 2, 1, 1);

        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBigLayer[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(-2f, -1f), Random.Range(-1f, 2f), 0), 2, 1, 1);

        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBigLayer[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(-.5f, .5f), Random.Range(-1f, 2f), 0), 2, 1, 1);

        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBigLayer[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(1f, 2), Random.Range(-1f, 2f), 0), 2, 1, 1);

        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = SlimeBigLayer[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(new Vector3(Random.Range(2f, 3), Random.Range(-1f, 2f), 0), 2, 1, 1);
    }
    /// <summary>
    /// Starts another round. It zeroes count, re-enables spawning, empties the bar and grows MBMix3
    /// back with OutBack, mirroring the InBack shrink at the end of a round.
    /// </summary>
    void Rest()
    {
        isClickSpawn = true;
        count = 0;
        Bar.SetActive(true);
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(0, 0.1f);
        GameObject.Find("MBMix3").transform.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutBack);
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-12, -2, 0), 0.1f);

        // BtnCall brings in the Home, Rate and Back buttons after 2.5 seconds and requests the ad
        // only on its first call.
        BtnCall();
        SoundManager.PlaySfx("SlimePunch");
        GameObject.Find("GlowBtn").transform.DOLocalMove(new Vector3(1.75f, 1, 0), 1f).SetDelay(0.1f);
    }

    /// <summary>
    /// Being an iterator, this only runs when passed to StartCoroutine. For four seconds it turns
    /// on Bloom and ValueLoops on the main camera and dims both backgrounds to (0.4, 0.3, 0.4),
    /// then restores white and turns both effects off.
    /// </summary>
    public IEnumerator GlowBtn()
    {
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

    void BtnCall()
    {
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(0.5f, 1, 0), 1f).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-0.7f, 1, 0), 1f).SetDelay(2.5f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(-2, 1, 0), 1f).SetDelay(2.5f);

        // Setting the flag before the request means later calls from Rest skip the ad even if this
        // first request fails.
        if (!showAds)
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
        // Builds the Google Play listing address from Application.identifier, so it points at
        // whichever package this build has.
        ADMETHODS.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void Back()
    {
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.LoadScene("SlimeSelection2");
    }


    // Multi Touch  Click Detection
    void TouchInArea()
    {
        // The Box check below tests the name of the object this script sits on, not the hit
        // collider. The spawning body runs only when the component is on an object named Box1,
        // Box2 or Box3. Nothing here reads isClickSpawn.
        if (Input.touchCount > 0)
        {
            touchesOld = new GameObject[touchList.Count];
            touchList.CopyTo(touchesOld);
            touchList.Clear();

            foreach (Touch t in Input.touches)
            {
                Ray ray = Camera.main.ScreenPointToRay(t.position);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit, 100f))
                {

                    if (transform.name == "Box1" || transform.name == "Box2" || transform.name == "Box3")
                    {

                        switch (t.phase)
                        {
                            case TouchPhase.Began:

                                // Began only records the offset between this object and the
                                // touch's world point at depth 11. Stationary and Moved do
                                // nothing.
                                offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(t.position.x, t.position.y, 11f));
                                break;

                            case TouchPhase.Stationary:

                                break;

                            case TouchPhase.Moved:

                                break;

                            // Here a piece is added when the finger lifts, not when it lands as in
                            // Update.
                            case TouchPhase.Ended:

                                // Spawns use the hit object's position, so pieces appear at the
                                // box centre rather than under the finger.

                                if (count < 50)
                                {
                                    if (hit.collider.name == "Box1" || hit.collider.name == "Box2" || hit.collider.name == "Box3")
                                    {
                                        containInstance = Instantiate(clickIns, hit.transform.position, Quaternion.identity, GameObject.Find("JelClickSet").transform);
                                        containInstance.GetComponent<SpriteRenderer>().sprite = ColorSpriteClick[GameManager.Instance.ItemColorSelect - 1];
                                        containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.5f);
                                        containInstance.transform.DOScale(0.8f, 0.5f);

                                        count++;
                                    }
                                    else if (hit.collider.name == "Box4")
                                    {
                                        containInstance = Instantiate(clickIns, hit.transform.position, Quaternion.identity, GameObject.Find("JelClickSet").transform);
                                        containInstance.GetComponent<SpriteRenderer>().sprite = FrontColorSpriteClick[GameManager.Instance.ItemColorSelect - 1];
                                        containInstance.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 1), 0.5f);
                                        containInstance.transform.DOScale(0.8f, 0.5f);

                                        count++;
                                    }

                                    // The fill divides by 50, as the cap and Update do.
                                    GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(count / 50f, 0.5f);
                                    GameObject.Find("SlimePunch").GetComponent<AudioSource>().Play();
                                }
                                else
                                {
                                    // The end-of-round sequence matches the one in Update: stop
                                    // spawning, shrink the big slime, clear the tap pieces, bring
                                    // in the rest button, burst and hide the bar.
                                    isClickSpawn = false;
                                    GameObject.Find("MBMix3").transform.DOScale(Vector2.zero, 0.5f).SetEase(Ease.InBack);
                                    for (int i = 0; i < GameObject.Find("JelClickSet").transform.childCount; i++)
                                    {
                                        Destroy(GameObject.Find("JelClickSet").transform.GetChild(i).gameObject);
                                    }
                                    GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(0, -4, 0), 0.1f).SetDelay(1.5f);

                                    GameObject.Find("GlowBtn").transform.DOLocalMove(new Vector3(-11.5f, -1.8f, 0), 1f).SetDelay(0.1f);

                                    Blast();
                                    SoundManager.PlaySfx("SlimeBreak");
                                    Bar.SetActive(false);
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
