namespace GoogleMobileAds.Common
{
    // This is the entry point to initialize the mobile ads SDK.
    public interface IMobileAdsClient
    {
        // Used to initialize the Google mobile ads SDK.
        void Initialize(string appId);
    }
}
