/*
 * Drives a press activity: a hand pushes down on a slime while a gauge needle turns, and each full
 * three-second hold swaps the slime sprites to the next stage for the selected colour. Start
 * places the hand, Pressing and PressingUp handle hold and release, and a completed needle tween
 * calls ChangeImage, which counts presses in numPress. After the second completed press, BtnCall
 * slides the end buttons in and shows an ad once. The remaining public methods play a sound and
 * leave the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using DG;
using DG.Tweening;

public class Screen7 : MonoBehaviour
{
    /// <summary>
    /// Sprite sets for the first, second and third stage, indexed by
    /// GameManager.Instance.ItemColorSelect - 1, so that value must run from 1 up to each array's
    /// length; 0 gives index -1 and throws.
    /// </summary>
    public Sprite[] Frist;
    public Sprite[] Second;
    public Sprite[] Third;

    /// <summary>
    /// Count of completed presses since the scene began or ResetItems ran; 1 selects Second, 2 or
    /// more selects Third and ends the activity.
    /// </summary>
    int numPress;
    /// <summary>
    /// Set on the first BtnCall so the ad shows at most once for this instance.
    /// </summary>
    bool showAds;
    // Start is called before the first frame update
    void Start()
    {
        // When the hand reaches its rest position, ChangeLayer lifts MBMix2 to sorting order 22.
        GameObject.Find("Hand").transform.DOLocalMove(new Vector3(1.5f, 3.0f, 0.0f), 1.0f).OnComplete(ChangeLayer);
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Frist[GameManager.Instance.ItemColorSelect - 1];
    }
    private void ChangeLayer()
    {
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 22;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public void Pressing()
    {
        GameObject.Find("Hand1").transform.DOScale(0.9f, 1).SetEase(Ease.Linear);
        GameObject.Find("Hand2").transform.DOScale(0.9f, 1).SetEase(Ease.Linear);
        // Over three seconds MBMix1 flattens from its rest scale (X 0.4, Y 1.0, as restored in
        // PressingUp) to X 0.7, Y 0.4, in step with the needle.
        GameObject.Find("MBMix1").transform.DOScaleY(0.4f, 3).SetEase(Ease.Linear);
        GameObject.Find("MBMix1").transform.DOScaleX(0.7f, 3).SetEase(Ease.Linear);
        // ChangeImage runs only when this tween finishes, so a press counts only if held the full
        // three seconds; PressingUp pauses it first, and a paused tween does not complete.
        GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0.0f, 0.0f, -180.0f), 3.0f).SetEase(Ease.Linear).OnComplete(ChangeImage);

         GameObject.Find("Hand").transform.DOLocalMove(new Vector3(1.5f, 1.75f, 0.0f), 2.0f);
    }
    public void PressingUp()
    {
        // Pausing the running tweens before starting the return tweens keeps two tweens from
        // driving the same transform at once.
        GameObject.Find("Hand").transform.DOPause();
        GameObject.Find("Hand").transform.DOLocalMove(new Vector3(1.5f, 3.0f, 0.0f), 0.8f);
        GameObject.Find("Hand1").transform.DOScale(1.0f, 0.5f).SetEase(Ease.Linear);
        GameObject.Find("Hand2").transform.DOScale(1.0f, 0.5f).SetEase(Ease.Linear);
        GameObject.Find("MBMix1").transform.DOPause();
        GameObject.Find("MBMix1").transform.DOScaleY(1.0f, 0.5f).SetEase(Ease.Linear);
        GameObject.Find("MBMix1").transform.DOScaleX(0.4f, 0.5f).SetEase(Ease.Linear);
        
        GameObject.Find("Needle").transform.DOPause();
        GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0.0f, 0.0f, 0.0f), 1.0f).SetEase(Ease.Linear);
    }
    public void ChangeImage()
    {
        // Example: the first full hold gives numPress 1 and shows Second; the second gives 2 and
        // takes the else branch.
        numPress++;
        if(numPress==1)
        {
            GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Second[GameManager.Instance.ItemColorSelect - 1];
            GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = Second[GameManager.Instance.ItemColorSelect - 1];
        }
        else
        {
            GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Third[GameManager.Instance.ItemColorSelect - 1];
            GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite = Third[GameManager.Instance.ItemColorSelect - 1];

            // The hand moves away to x 11.5; its OnComplete calls ChangeLayer a second later,
            // setting the order back to 22 while the renderer disabled below keeps MBMix2 hidden.
            GameObject.Find("Hand").transform.DOLocalMove(new Vector3(11.50f, 3.0f, 0.0f), 1.0f).OnComplete(ChangeLayer);
            GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 20;
            GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().enabled = false;
            BtnCall();
            GameObject.Find("Needle").transform.DOLocalRotateQuaternion(Quaternion.Euler(0.0f, 0.0f, 0.0f), 1.0f).SetEase(Ease.Linear);
        }
    }
    IEnumerator ShowSplash()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < GameObject.Find("MBMix5").transform.childCount; i++)
        {
            GameObject.Find("MBMix5").transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
            GameObject.Find("MBMix5").transform.GetChild(i).GetComponent<FallingScreen>().Drop();
        }
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.3f);
        BtnCall();
    }
    void BtnCall()
    {
        GameObject.Find("MBMix1").transform.DOPause();
        GameObject.Find("MBMix1").transform.DOScaleX(0.4f, 0.5f).SetEase(Ease.Linear);
        // The end buttons slide in one after another, with delays from 1.5 to 3.5 seconds.
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-3.0f, -4.0f, 0.0f), 0.1f).SetDelay(1.5f);
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(-1.50f, 1.0f, 0.0f), 1.0f).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-0.0f, 1.0f, 0.0f), 1.0f).SetDelay(3.0f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(1.50f, 1.0f, 0.0f), 1.0f).SetDelay(3.5f);
        if (!showAds)
        {
            showAds = true;
            AdsHandler.Instance.ShowUnityAd();
        }
    }
    void ResetItems()
    {
        GameObject.Find("MBMix1").transform.DOScaleY(1.0f, 0.5f).SetEase(Ease.Linear);
        GameObject.Find("MBMix1").transform.DOScaleX(0.4f, 0.5f).SetEase(Ease.Linear);
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(0.0f, -13.0f, 0.0f), 0.1f);
        GameObject.Find("MBMix1").GetComponent<SpriteRenderer>().sprite = Frist[GameManager.Instance.ItemColorSelect - 1];
        GameObject.Find("Hand").transform.DOLocalMove(new Vector3(1.5f, 3.0f, 0.0f), 1.0f).OnComplete(ChangeLayer);
        // Order 19 lasts only until the hand tween above completes and ChangeLayer sets 22 again.
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 19;
        // With the count back at 0, the next full hold shows Second again.
        numPress = 0;
    }
    public void Home()
    {
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.LoadScene("StartScreen1");
    }
    public void Rate()
    {
        SoundManager.PlaySfx("SlimePunch");
        // Opens the store page for this app, built from Application.identifier.
        ADMETHODS.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void Back()
    {
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.LoadScene("SlimeSelection2");
    }
    public void NextActivity()
    {
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.LoadScene("SMScene10Stratch");
    }
}
