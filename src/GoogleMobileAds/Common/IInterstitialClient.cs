using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// A platform side interstitial client. Ad creation must come before LoadAd, and IsLoaded
    /// should be checked before ShowInterstitial.
    /// </summary>
    public interface IInterstitialClient
    {
        #region Interstitial callback events.

        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        #endregion

        // Creates an interstitial ad with the given ad unit ID.
        void CreateInterstitialAd(string adUnitId);

        // Used to request an ad.
        void LoadAd(AdRequest request);

        // Returns true if the InterstitialAd is loaded.
        bool IsLoaded();

        // Show the InterstitialAd.
        void ShowInterstitial();

        // Clean up the InterstitialAd.
        void DestroyInterstitial();
    }
}
