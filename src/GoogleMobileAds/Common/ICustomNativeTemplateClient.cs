using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        /// <summary>
        /// Returns an image asset of the ad as raw bytes, looked up by asset key.
        /// </summary>
        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        // Returns a text asset of native custom template ad.
        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
