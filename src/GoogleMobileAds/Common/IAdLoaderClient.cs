/*
 * Contract for an ad loader client. Callers subscribe to its failure and custom native template
 * events, then call LoadAd with an AdRequest.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        #region AdLoader callback events.

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        #endregion

        // Used to request an ad.
        void LoadAd(AdRequest request);
    }
}
