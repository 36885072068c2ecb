/*
 * Button hooks that call each network's show method directly, skipping the fallback chain. Their
 * true or false results are discarded, so nothing visible happens when an ad isn't ready, though
 * the AppLovin interstitial call then starts a preload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestScript : MonoBehaviour
{
    public void OnAdMobRewarded()
    {
        AdvertisementsManager.instance.ShowAdmobRewardedVideo_1();
    }
    
    public void OnUnityAdsRewarded()
    {
        AdvertisementsManager.instance.ShowUnityRewardAd();
    }
    
    public void OnAppLovinRewarded()
    {
        AdvertisementsManager.instance.ShowAppLovinRewardedVideo();
    }
    
    public void OnAdColonyRewarded()
    {
        AdvertisementsManager.instance.ShowAdColony();
    }
    
    public void OnChartboostRewarded()
    {
        AdvertisementsManager.instance.ShowChartboost();
    }
    
    public void AdMobInterstitial()
    {
        AdvertisementsManager.instance.ShowAdmobInterstitial_1();
    }
    
    public void AppLovinInterstitial()
    {
        AdvertisementsManager.instance.ShowAppLovinInterstitial("1");
    }
    

}
