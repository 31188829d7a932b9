using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsHandler : MonoBehaviour
{
    [SerializeField] private int AdmobInt,ChartBoostInt=1, ApplovinInt, UnityInt=2;
    public string BannerID, IntestitialID, BannerIDIOS, IntestitialIDIOS;
    public string ChartBoostAppIdAndroid, ChartBoostSignIdAndroid, ChartBoostAppIdIOS, ChartBoostSignIdIOS;
    public string UnityAndroid, UnityIOS;

    public bool bannerPositionTop;
    public bool TestMode;

    static AdsHandler instance = null;
    public static AdsHandler Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<AdsHandler>();
            return instance;
        }
    }

    AdsHandler()
    {
    }

    void Awake() { AppLovin.SetUnityAdListener(gameObject.name); }
   
    public void StartAds()
    {
        Advertisements.Instance.SetUserConsent(true);
        Advertisements.Instance.Initialize();
        DontDestroyOnLoad(gameObject);
        ShowBanner();
        LoadUnityAD();
    }


    // Chartboost Calls
    public void ChartboostInit()
    {
        Advertisements.Instance.GetInterstitialAdvertisers()[ChartBoostInt].advertiserScript.ShowInterstitial(
            InterstitialClosed);
    }

    public void ShowChartbost()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
    }

    //End Chartboost Calls


    //Intestitial ADS START

    public void ShowIntestitial()
    {
        for (int n = 0; n < Advertisements.Instance.GetInterstitialAdvertisers().Count; n++)
        {
            Debug.Log(Advertisements.Instance.GetInterstitialAdvertisers()[n].mediationSettings.advertiserName);
        }

        Advertisements.Instance.ShowInterstitial(InterstitialClosed);
        Debug.Log("Intestitial Calling " + Advertisements.Instance.GetInterstitialAdvertisers().Count);
    }

    public void LoadIntestitialApplovin()
    {
        if (!AppLovin.HasPreloadedInterstitial())
            AppLovin.PreloadInterstitial();

        Debug.Log("Loading  Applovin interstitial " + AppLovin.HasPreloadedInterstitial());
    }

    public void ShowIntestitialApplovin()
    {
        if (AppLovin.HasPreloadedInterstitial())
            AppLovin.ShowInterstitial();
        else
            AppLovin.PreloadInterstitial();
        Debug.Log("Intestitial Calling Applovin " + AppLovin.HasPreloadedInterstitial());
    }
    public void ShowIntestitialAdmob()
    {
        ADMETHODS.ShowAdmobInterstitial();
    }
    //Intestitial ADS End



    // Unity Ad start

    public void LoadUnityAD()
    {
        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {

#if UNITY_IOS
            UnityEngine.Advertisements.Advertisement.Initialize(UnityIOS, TestMode);
#else
            UnityEngine.Advertisements.Advertisement.Initialize(UnityAndroid, TestMode);
#endif
        }
    }

    public void ShowUnityAd()
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show();
        }
    }
    public delegate void Callback<T>(T value);
    public static void PlayUnityVideoAd(Callback<bool> onVideoPlayed)
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions();
            options.resultCallback = (result) =>
            {
                switch (result)
                {
                    case ShowResult.Failed:
                        onVideoPlayed(false);
                        break;
                    case ShowResult.Skipped:
                        onVideoPlayed(false);
                        break;
                    case ShowResult.Finished:
                        onVideoPlayed(true);
                        break;
                    default:
                        onVideoPlayed(false);
                        break;
                }
            };

            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            onVideoPlayed(false);
        }
    }
    // Unity Ad End



    //Google ADS Start
    public void ShowBanner()
    {
        if (bannerPositionTop)
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.TOP,
                BannerType.SmartBanner);
            Debug.Log("Banner Ads Top call ");
        }
        else
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.BOTTOM,
                BannerType.SmartBanner);
            Debug.Log("Banner Ads Bottom call ");
        }

        StartCoroutine(DelayBannerShow());
    }

    IEnumerator DelayBannerShow()
    {
        yield return new WaitForSeconds(2);
        if (bannerPositionTop)
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.TOP,
                BannerType.SmartBanner);
            Debug.Log("Banner Ads Top call ");
        }
        else
        {
            Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.ShowBanner(BannerPosition.BOTTOM,
                BannerType.SmartBanner);
            Debug.Log("Banner Ads Bottom call ");
        }

    }

    public void HideBanner()
    {
        Advertisements.Instance.HideBanner();
    }
    public void RemoveBanner()
    {
        Advertisements.Instance.HideBanner();
    }

    public void loadInterstitial()
    {
        Advertisements.Instance.GetBannerAdvertisers()[AdmobInt].advertiserScript.RequestAdReload();
    }
    //Google ADS End


    // Rewarded Video ADS Start
    public void ShowRewardedVedioGleyUnity()
    {
        Advertisements.Instance.GetRewardedAdvertisers()[UnityInt].advertiserScript.ShowRewardVideo(CompleteMethod);

    }


    private void onInterstitialEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg);
    }

    private void onBannerEvent(string eventName, string msg)
    {
        Debug.Log("handler onAdmobBannerEvent---" + eventName + "   " + msg);
    }

    private void onRewardedVideoEvent(string eventName, string msg)
    {
        Debug.Log("handler onRewardedVideoEvent---" + eventName + "   " + msg);
    }


    private void CompleteMethod(bool completed)
    {
        if (Advertisements.Instance.debug)
            Debug.Log("Completed " + completed);
    }

    private void InterstitialClosed()
    {
        if (Advertisements.Instance.debug)
            Debug.Log("Interstitial closed -> Resume Game ");
    }

    // Rewarded Video ADS End

    // Unity Cals Start

    public void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
        {
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            LoadUnityAD();
        }

    }

    void AdCallbackhandler(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                if (callback != null)
                    callback();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }

    }
    //Unity Ad End



    public delegate void CallBack();
    public static CallBack callback;

    public void ShowAd()
    {
        StartCoroutine(ShowAdWhenReady());
    }

    IEnumerator ShowAdWhenReady()
    {
        while (!UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
            yield return null;

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;
        UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
    }

    //Applovin

    void onAppLovinEventReceived(string ev)
    {
        Debug.Log(ev);
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            var splits = ev.Split('|');
            var currencyAmount = double.Parse(splits[1]);
        }
        if (string.Equals(ev, "DISPLAYEDINTER") || string.Equals(ev, "VIDEOBEGAN"))
        {
#if UNITY_5_0 || UNITY_5_1 || UNITY_5_2 || UNITY_5_3 || UNITY_5_3_OR_NEWER
            Time.timeScale = 0;
#else
        Time.timeScale = 0f;
#endif
            AudioListener.pause = true;
        }

        if (string.Equals(ev, "HIDDENINTER") || string.Equals(ev, "VIDEOSTOPPED"))
        {
#if UNITY_5_0 || UNITY_5_1 || UNITY_5_2 || UNITY_5_3 || UNITY_5_3_OR_NEWER
            Time.timeScale = 1;
#else
        Time.timeScale = 1f;
#endif
            AudioListener.pause = false;
            AppLovin.PreloadInterstitial();
        }

        if (string.Equals(ev, "LOADEDINTER"))
        {
        }

        if (string.Equals(ev, "LOADFAILED"))
        {
        }
    }
}
