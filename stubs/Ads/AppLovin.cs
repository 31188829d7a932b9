// Stand-in for the AppLovin SDK (static class AppLovin): not the real SDK.
// Events go as strings to the listener object's onAppLovinEventReceived, as the SDK does:
// "LOADEDINTER" on preload, "DISPLAYEDINTER" on show, "HIDDENINTER" when closed one frame later.
using UnityEngine;

public static class AppLovin
{
    static string listener;
    static bool preloaded;

    public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;
    public static bool HasPreloadedInterstitial() => preloaded;

    public static void PreloadInterstitial()
    {
        preloaded = true;
        Send("LOADEDINTER");
    }

    public static void ShowInterstitial()
    {
        if (!preloaded) return;
        preloaded = false;
        Debug.Log("ad: interstitial AppLovin");
        Send("DISPLAYEDINTER");
        GameObject closer = new GameObject("AppLovinInterstitial");
        Object.DontDestroyOnLoad(closer);
        closer.AddComponent<Closer>();
    }

    static void Send(string ev)
    {
        GameObject target = listener == null ? null : GameObject.Find(listener);
        if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
    }

    // Closes the shown interstitial at its first Update (Update runs while Time.timeScale is 0).
    class Closer : MonoBehaviour
    {
        void Update()
        {
            Send("HIDDENINTER");
            Destroy(gameObject);
        }
    }
}
