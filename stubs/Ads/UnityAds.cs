// Stand-in for the Unity Ads SDK (namespace UnityEngine.Advertisements): not the real SDK.
// Ads are always ready; each one is printed and a video plays to its end unless a test sets NextResult.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported = true;
        public static bool isInitialized;
        // For tests only: the result of the next video; it goes back to Finished once used.
        public static ShowResult NextResult = ShowResult.Finished;

        internal static ShowResult TakeNextResult()
        {
            ShowResult result = NextResult;
            NextResult = ShowResult.Finished;
            return result;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log(("ad: init Unity " + gameId + (testMode ? " (test)" : "")).TrimEnd());
        }

        public static bool IsReady() => isSupported;
        public static bool IsReady(string placementId) => isSupported;

        public static void Show() => Debug.Log("ad: interstitial Unity");

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = TakeNextResult();
            Debug.Log("ad: rewarded video Unity " + placementId + " " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}
