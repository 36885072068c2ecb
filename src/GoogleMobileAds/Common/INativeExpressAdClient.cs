using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// A platform side native express view client, placed either by a preset position or at pixel
    /// coordinates x and y.
    /// </summary>
    public interface INativeExpressAdClient
    {
        #region NativeExpressAdView callback events.

        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        #endregion

        // Creates a native express ad view with the given size and position.
        void CreateNativeExpressAdView(
            string adUnitId,
            AdSize adSize,
            AdPosition position);

        // Creates a native express ad view with the given size at the (x,y) position on the
        // screen.
        void CreateNativeExpressAdView(
            string adUnitId,
            AdSize adSize,
            int x,
            int y);

        // Used to request an ad.
        void LoadAd(AdRequest request);

        // Show the ad view on the screen.
        void ShowNativeExpressAdView();

        // Hides the ad view from the screen.
        void HideNativeExpressAdView();

        // Clean up the ad view.
        void DestroyNativeExpressAdView();
    }
}
