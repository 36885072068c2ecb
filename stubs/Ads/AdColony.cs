// Stand-in for the AdColony plug-in, written from what src/ calls. Configuring with an app id makes the
// non-empty zone ids its zones, a frame later; a zone's ad is then ready on request. Showing an ad prints a
// line and raises opened, the reward and closed, in that order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AdColony
{
    public class Zone { }

    public class AppOptions
    {
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup, ShowPostPopup;
    }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        static List<string> zones = new List<string>();

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial, OnOpened, OnClosed, OnExpiring;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<string, bool, string, int> OnRewardGranted;
        public static event Action<string, string> OnCustomMessageReceived;

        /// <summary>A new SDK, as when the game is launched again.</summary>
        public static void Reset()
        {
            zones = new List<string>();
            OnConfigurationCompleted = null;
            OnRequestInterstitial = OnOpened = OnClosed = OnExpiring = null;
            OnRequestInterstitialFailed = null;
            OnRewardGranted = null;
            OnCustomMessageReceived = null;
        }

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds) => Engine.Post(() =>
        {
            zones = string.IsNullOrEmpty(appId) ? new List<string>() : zoneIds.Where(z => !string.IsNullOrEmpty(z)).ToList();
            OnConfigurationCompleted?.Invoke(zones.Select(z => new Zone()).ToList());
        });

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions) => Engine.Post(() =>
        {
            if (zones.Contains(zoneId))
                OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
            else
                OnRequestInterstitialFailed?.Invoke();
        });

        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("AdColony rewarded video " + ad.ZoneId);
            OnOpened?.Invoke(ad);
            OnRewardGranted?.Invoke(ad.ZoneId, true, "reward", 1);
            OnClosed?.Invoke(ad);
        }
    }
}
