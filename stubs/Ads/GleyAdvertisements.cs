// Stand-in for Gley's mobile ads plugin (`Advertisements`, BannerPosition, BannerType): not the real SDK.
// It shows nothing; it keeps the consent in PlayerPrefs and prints each ad it would show.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public enum BannerPosition { TOP, BOTTOM }
public enum BannerType { SmartBanner }

public class Advertisements
{
    const string ConsentKey = "GleyUserConsent";
    static Advertisements instance;
    public static Advertisements Instance => instance ??= new Advertisements();

    public bool debug;
    readonly List<Advertiser> advertisers = new List<Advertiser>
    {
        new Advertiser("AdMob"), new Advertiser("Chartboost"), new Advertiser("Unity")
    };

    public void SetUserConsent(bool accept) => PlayerPrefs.SetInt(ConsentKey, accept ? 1 : 0);
    public bool UserConsentWasSet() => PlayerPrefs.HasKey(ConsentKey);
    /// <summary>
    /// Here this only logs. The plugin's own Initialize starts its ad networks, so in this stub no
    /// ad is ever loaded.
    /// </summary>
    public void Initialize() => Debug.Log("ad: init Gley");

    public List<Advertiser> GetBannerAdvertisers() => advertisers;
    public List<Advertiser> GetInterstitialAdvertisers() => advertisers;
    public List<Advertiser> GetRewardedAdvertisers() => advertisers;

    public void ShowInterstitial(Action interstitialClosed) => advertisers[0].advertiserScript.ShowInterstitial(interstitialClosed);
    public void HideBanner() => Debug.Log("ad: banner hidden");

    public class MediationSettings { public string advertiserName; }

    public class Advertiser
    {
        public MediationSettings mediationSettings;
        public AdvertiserScript advertiserScript;
        public Advertiser(string name)
        {
            mediationSettings = new MediationSettings { advertiserName = name };
            advertiserScript = new AdvertiserScript(name);
        }
    }

    public class AdvertiserScript
    {
        readonly string network;
        public AdvertiserScript(string network) { this.network = network; }

        public void ShowBanner(BannerPosition position, BannerType type) => Debug.Log("ad: banner " + position);
        public void HideBanner() => Debug.Log("ad: banner hidden");
        public void RequestAdReload() => Debug.Log("ad: reload " + network);

        // The interstitial is closed at once: the callback runs.
        public void ShowInterstitial(Action interstitialClosed)
        {
            Debug.Log("ad: interstitial " + network);
            interstitialClosed?.Invoke();
        }

        // Plays to its end unless a test set Advertisement.NextResult.
        public void ShowRewardVideo(Action<bool> completeMethod)
        {
            Debug.Log("ad: rewarded video " + network);
            completeMethod?.Invoke(Advertisement.TakeNextResult() == ShowResult.Finished);
        }
    }
}
