/*
 * Drives a slime-squeezing scene. The slime sprite is tinted from the shared color choice, and a
 * bowl click tips the bowl and drops the slime between two hands. Each hand tap makes the jelly
 * effect wobble and advances a progress bar. Both hand handlers share the tap count in countJegle:
 * on the seventeenth tap the slime bursts into five pieces, the hands and bar leave, and the end
 * buttons slide in. RestBtn undoes that end state so tapping can start again, while Update damps
 * the wobble each frame. Objects are looked up by name on each use, so the scene must contain
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class Screen3 : MonoBehaviour
{
    /// <summary>
    /// Indexed by ItemColorSelect minus one; with the default of 6 the array needs at least six
    /// sprites.
    /// </summary>
    public Sprite[] BowlColorLayer;

    public GameObject Bar;
    /// <summary>
    /// Taps since the last burst, shared by both hands; being a float, countJegle / 16 is float
    /// division, so 8 taps fill the bar to 0.5.
    /// </summary>
    float countJegle;
    /// <summary>
    /// Prefab cloned five times by Blast for the burst pieces.
    /// </summary>
    public GameObject ins;

    GameObject genInstance;
    /// <summary>
    /// Limits the ad in BtnCall to the first burst after Start; later bursts in the same scene skip
    /// it.
    /// </summary>
    bool showAds;

    void Start()
    {
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sprite =
            BowlColorLayer[GameManager.Instance.ItemColorSelect - 1];
        // The bar stays hidden until the bowl has moved away and BarActive runs.
        Bar.SetActive(false);
        showAds = false;
    }


    void Update()
    {
        // Taps set Speed to 1–2 and Heat to 2–4; these blocks lower each by one per second until
        // it is at most 1, so a Heat of 3 settles in about two seconds.
        if (GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Speed > 1)
        {
            GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Speed -= Time.deltaTime;
        }

        if (GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Heat > 1)
        {
            GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Heat -= Time.deltaTime;
        }

        // The Android back key arrives as Escape. GetKeyDown is true only on the frame it is
        // pressed, so the load is asked for once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ADMETHODS.LoadScene("SlimeSelection");
        }
    }

    void BowlClick()
    {
        // Three tweens start together; the one-second scale carries the OnComplete that starts
        // DOExtractFromBowl.
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-2, 2, 0), 1);
        GameObject.Find("Bowl").transform.DORotate(new Vector3(0, 0, -65), 0.6f, RotateMode.LocalAxisAdd);
        GameObject.Find("Bowl").transform.DOScale(0.7f, 1f).OnComplete(DOExtractFromBowl);
        // Disabling the bowl button keeps a second click from restarting the sequence.
        GameObject.Find("Bowl").GetComponent<cs2dButton>().enabled = false;
        GameObject.Find("HandHint").transform.DOLocalMove(new Vector3(-2, -12, 0), 1);
    }

    void DOExtractFromBowl()
    {
        // Reparenting first makes the jump target local to Bottom rather than to the bowl.
        GameObject.Find("MBMix2").transform.SetParent(GameObject.Find("Bottom").transform);
        GameObject.Find("MBMix2").transform.DOLocalJump(new Vector3(0, -1.4f, 0), 3, 1, 1);

        // A higher sorting order draws the slime in front once it leaves the bowl.
        GameObject.Find("MBMix2").GetComponent<SpriteRenderer>().sortingOrder = 23;
        GameObject.Find("MBMix2").transform.DORotate(new Vector3(0, 0, 65), 0.8f, RotateMode.LocalAxisAdd);
        GameObject.Find("MBMix2").transform.DOScale(1, 1f);
        // The bowl leaves after one second and then shows the bar; the hands arrive half a second
        // later.
        GameObject.Find("Bowl").transform.DOLocalMove(new Vector3(-12, 2, 0), 1).SetDelay(1).OnComplete(BarActive);
        GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(2, -2.5f, 0), 1).SetDelay(1.5f);
        GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(-2, -2.5f, 0), 1).SetDelay(1.5f);
    }

    public void BarActive()
    {
        Bar.SetActive(true);
    }

    void Hand1Jegle()
    {
        GameObject.Find("Hand1").transform.DOPunchPosition(new Vector3(-1, 0, 0), 0.7f, 1, 1).SetEase(Ease.OutBack);
        // Fresh random jelly values restart the wobble that Update then damps.
        GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Heat = UnityEngine.Random.Range(2f, 4f);
        GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Speed = UnityEngine.Random.Range(1f, 2f);
        countJegle++;
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(countJegle / 16, 0.5f);
        // Strictly greater than 16, so the burst comes on the seventeenth tap and the counter
        // returns to 0.
        if (countJegle > 16)
        {
            Blast();
            countJegle = 0;
            // Pauses the running punch tweens before the exit moves start.
            GameObject.Find("Hand1").transform.DOPause();
            GameObject.Find("Hand2").transform.DOPause();
            GameObject.Find("MBMix2").transform.DOScale(Vector2.zero, .5f).SetEase(Ease.InBack);
            // Disabled buttons block further taps until RestBtn enables them again.
            GameObject.Find("Hand1").GetComponent<cs2dButton>().enabled = false;
            GameObject.Find("Hand2").GetComponent<cs2dButton>().enabled = false;
            GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(2, -12.5f, 0), 0.1f);
            GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(-2, -12.5f), 0.1f);
            Bar.SetActive(false);

            BtnCall();

            SoundManager.PlaySfx("SlimeBreak");
        }

        PlaySound();

        Handheld.Vibrate();
    }

    /// <summary>
    /// Same as Hand1Jegle with the punch mirrored to the right; both update the shared counter.
    /// </summary>
    void Hand2Jegle()
    {
        GameObject.Find("Hand2").transform.DOPunchPosition(new Vector3(1, 0, 0), 0.7f, 1, 1).SetEase(Ease.OutBack);
        GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Speed = UnityEngine.Random.Range(1f, 2f);
        GameObject.Find("MBMix2").GetComponent<_2dxFX_Jelly>().Heat = UnityEngine.Random.Range(2f, 4f);
        countJegle++;
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(countJegle / 16, 0.5f);
        if (countJegle > 16)
        {
            Blast();
            countJegle = 0;
            GameObject.Find("Hand1").transform.DOPause();
            GameObject.Find("Hand2").transform.DOPause();
            GameObject.Find("Hand1").GetComponent<cs2dButton>().enabled = false;
            GameObject.Find("Hand2").GetComponent<cs2dButton>().enabled = false;
            GameObject.Find("MBMix2").transform.DOScale(Vector2.zero, .5f).SetEase(Ease.InBack);
            GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(2, -12.5f, 0), 0.1f);
            GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(-2, -12.5f), 0.1f);
            Bar.SetActive(false);

            BtnCall();

            SoundManager.PlaySfx("SlimeBreak");
        }

        PlaySound();
        Handheld.Vibrate();
    }

    void PlaySound()
    {
        // Integer Range gives 1 through 5 with equal chance, so jegle2 plays three times in five
        // and SlimeJiggle twice.
        switch (UnityEngine.Random.Range(1, 6))
        {
            case 1:
                SoundManager.PlaySfx("SlimeJiggle",0.5f);
                break;
            case 2:
                SoundManager.PlaySfx("jegle2",0.5f);
                break;
            case 3:
                SoundManager.PlaySfx("jegle2", 0.5f);
                break;
            case 4:
                SoundManager.PlaySfx("SlimeJiggle",0.5f);
                break;
            case 5:
                SoundManager.PlaySfx("jegle2",0.5f);
                break;
            case 6:
                SoundManager.PlaySfx("SlimeJiggle",0.5f);
                break;
        }
    }

    void Blast()
    {
        // Moving JelSet to the slime first makes every clone spawn at the slime and jump in
        // JelSet's local space.
        GameObject.Find("JelSet").transform.position = GameObject.Find("MBMix2").transform.position;
        // Five clones each jump for one second with power 2 to random local targets in x bands
        // from -3..-1.5 through 2..3, spreading left to right.
        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        // Each piece uses the same one-based color lookup as Start.
        genInstance.GetComponent<SpriteRenderer>().sprite = BowlColorLayer[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(
            new Vector3(UnityEngine.Random.Range(-3.0f, -1.5f), UnityEngine.Random.Range(-1f, 1f)), 2, 1, 1);

        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = BowlColorLayer[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(
            new Vector3(UnityEngine.Random.Range(-2f, -1f), UnityEngine.Random.Range(-1f, 2f)), 2, 1, 1);

        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = BowlColorLayer[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(
            new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-1f, 2f)), 2, 1, 1);

        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = BowlColorLayer[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(
            new Vector3(UnityEngine.Random.Range(1f, 2f), UnityEngine.Random.Range(-1f, 2f)), 2, 1, 1);

        genInstance = Instantiate(ins, GameObject.Find("JelSet").transform.position, Quaternion.identity, GameObject.Find("JelSet").transform);
        genInstance.GetComponent<SpriteRenderer>().sprite = BowlColorLayer[GameManager.Instance.ItemColorSelect - 1];
        genInstance.transform.DOLocalJump(
            new Vector3(UnityEngine.Random.Range(2f, 3f), UnityEngine.Random.Range(-1f, 2f)), 2, 1, 1);
    }

    void BtnCall()
    {
        // The buttons arrive staggered: RestBtn at 1.5 s, Home, Rate and Back at 2.5 s, while
        // GlowBtn moves to x -11.5 almost at once.
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(0, -2, 0), 0.1f).SetDelay(1.5f);
        GameObject.Find("Home").transform.DOLocalMove(new Vector3(0.5f, 0, 0), 1).SetDelay(2.5f);
        GameObject.Find("Rate").transform.DOLocalMove(new Vector3(-0.7f, 0, 0), 1).SetDelay(2.5f);
        GameObject.Find("Back").transform.DOLocalMove(new Vector3(-2f, 0, 0), 1).SetDelay(2.5f);
        GameObject.Find("GlowBtn").transform.DOLocalMove(new Vector3(-11.5f, 0, 0), 1).SetDelay(0.1f);
        if (!showAds)
        {
            showAds = true;
            AdsHandler.Instance.ShowUnityAd();
        }
    }

    /// <summary>
    /// Reverses the burst end state: the hands and slime return, the buttons are re-enabled, the
    /// bar empties, RestBtn moves to x -12 and GlowBtn goes back to 1.7.
    /// </summary>
    void RestBtn()
    {
        GameObject.Find("Hand1").transform.DOLocalMove(new Vector3(2, -2.5f, 0), 1).SetDelay(1.5f);
        GameObject.Find("Hand2").transform.DOLocalMove(new Vector3(-2, -2.5f, 0), 1).SetDelay(1.5f);
        GameObject.Find("MBMix2").transform.DOScale(Vector2.one, 1).SetEase(Ease.OutBack).SetDelay(1);
        GameObject.Find("RestBtn").transform.DOLocalMove(new Vector3(-12, -2, 0), 0.1f);
        GameObject.Find("Hand1").GetComponent<cs2dButton>().enabled = true;
        GameObject.Find("Hand2").GetComponent<cs2dButton>().enabled = true;
        Bar.SetActive(true);

        // countJegle was already zeroed at the burst, so this only resets the visible fill.
        GameObject.Find("InnerBar").GetComponent<Image>().DOFillAmount(0, 0.1f);
        Bar.SetActive(true);
        SoundManager.PlaySfx("SlimePunch");
        GameObject.Find("GlowBtn").transform.DOLocalMove(new Vector3(1.7f, 0, 0), 1).SetDelay(0.1f);
    }

    public void Home()
    {
        // Home, Rate and Back each play the punch sound before handing off to ADMETHODS.
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.LoadScene("StartScreen1");
    }

    public void Rate()
    {
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void Back()
    {
        SoundManager.PlaySfx("SlimePunch");
        ADMETHODS.LoadScene("SlimeSelection2");
    }

    /// <summary>
    /// Runs only when started as a coroutine. For four seconds it dims both backgrounds and enables
    /// Bloom plus ValueLoops, which sweeps the bloom threshold, then restores white and turns both
    /// off.
    /// </summary>
    public IEnumerator GlowBtn()
    {
        Camera.main.GetComponent<Bloom>().enabled = true;
        Camera.main.GetComponent<ValueLoops>().enabled = true;
        GameObject.Find("BgT").GetComponent<SpriteRenderer>().color = new Color(.4f, .3f, .4f, 1);
        GameObject.Find("BgB").GetComponent<SpriteRenderer>().color = new Color(.4f, .3f, .4f, 1);
        yield return new WaitForSeconds(4);
        GameObject.Find("BgT").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        GameObject.Find("BgB").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

        Camera.main.GetComponent<Bloom>().enabled = false;
        Camera.main.GetComponent<ValueLoops>().enabled = false;
    }
}
