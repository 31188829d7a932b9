// Stand-in for the Chartboost SDK (namespace ChartboostSDK): not the real SDK; it prints the ad it would show.
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        public static void showInterstitial(CBLocation location) => Debug.Log("ad: interstitial Chartboost");
    }
}
