// Stand-in for the Google Mobile Ads (AdMob) plug-in, written from what src/ calls. An ad loads, a frame
// later, only when it was given a non-empty ad unit id; showing one prints a line and raises the callbacks
// that src/ listens for, and uses the ad up until another is loaded. The banner prints when it shows or hides.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) => Engine.Post(() => loaded = !string.IsNullOrEmpty(adUnitId));
        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("AdMob interstitial " + adUnitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        string adUnitId;
        bool loaded;

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        /// <summary>A new SDK, as when the game is launched again.</summary>
        public static void Reset() => Instance = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Engine.Post(() => loaded = !string.IsNullOrEmpty(adUnitId));
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Debug.Log("AdMob rewarded video " + adUnitId);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView
    {
        /// <summary>Whether a banner shows on the screen now.</summary>
        public static bool showing;

        readonly string adUnitId;
        bool loaded, visible = true;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request) => Engine.Post(() =>
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
                return;
            }
            loaded = true;
            Refresh();
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public void Show()
        {
            visible = true;
            Refresh();
        }

        public void Hide()
        {
            visible = false;
            Refresh();
        }

        public void Destroy()
        {
            loaded = false;
            Refresh();
        }

        void Refresh()
        {
            if (showing == (loaded && visible))
                return;
            showing = loaded && visible;
            Debug.Log("AdMob banner " + (showing ? "shown" : "hidden"));
        }
    }
}
