using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shared helpers of the scenes: scene loads, opening addresses and the AdMob interstitial.
/// </summary>
public static class ADMETHODS
{
    public static void LoadScene(string name) { SceneManager.LoadScene(name); }
    public static void LoadScene(int index) { SceneManager.LoadScene(index); }
    public static void OpenURL(string url) { Application.OpenURL(url); }

    /// <summary>
    /// Shows the interstitial of advertiser 0, AdMob; nothing waits for it to close.
    /// </summary>
    public static void ShowAdmobInterstitial()
    {
        Advertisements.Instance.GetInterstitialAdvertisers()[0].advertiserScript.ShowInterstitial(() => { });
    }
}
