// Stand-in for the AppLovin plug-in, written from what src/ calls. The real plug-in reads its SDK key from
// the app's settings; this one from sdkKey, which the start fills. Ads load a frame later when there is a key;
// events reach the object named in SetUnityAdListener through its onAppLovinEventReceived method, as the
// real plug-in sends them. A shown ad is used up until another is loaded.
using UnityEngine;

public class AppLovin
{
    public static string sdkKey;
    static string listener;
    static bool interstitial, rewarded;

    /// <summary>A new SDK, as when the game is launched again.</summary>
    public static void Reset()
    {
        sdkKey = listener = null;
        interstitial = rewarded = false;
    }

    /// <summary>The SDK preloads an interstitial once it is started.</summary>
    public static void InitializeSdk() => PreloadInterstitial();

    public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;

    public static void PreloadInterstitial() => Engine.Post(() => interstitial = !string.IsNullOrEmpty(sdkKey));

    public static bool HasPreloadedInterstitial() => interstitial;

    public static void ShowInterstitial(string placement)
    {
        if (!interstitial)
            return;
        interstitial = false;
        Debug.Log("AppLovin interstitial " + placement);
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void LoadRewardedInterstitial() => Engine.Post(() =>
    {
        rewarded = !string.IsNullOrEmpty(sdkKey);
        Send(rewarded ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
    });

    public static bool IsIncentInterstitialReady() => rewarded;

    public static void ShowRewardedInterstitial(string placement)
    {
        if (!rewarded)
            return;
        rewarded = false;
        Debug.Log("AppLovin rewarded video " + placement);
        Send("DISPLAYEDREWARDED");
        Send("REWARDAPPROVEDINFO");
        Send("HIDDENREWARDED");
    }

    static void Send(string message) => GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", message);
}
