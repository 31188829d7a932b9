// Stand-in for the Google Mobile Ads SDK (namespace GoogleMobileAds.Api): not the real SDK.
// The game calls nothing from it; this empty type only lets `using GoogleMobileAds.Api;` compile.
namespace GoogleMobileAds.Api
{
    public static class MobileAdsStandIn { }
}
