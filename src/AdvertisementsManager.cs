/*
 * Starts five ad networks and wraps each one in a Show method that returns true when it handed an
 * ad to its SDK, so callers can try the networks in turn. ShowRewardedVideo chains AdMob,
 * AppLovin, Unity Ads, AdColony and Chartboost, and ends in GameManager.NoAdsMethod. The two
 * interstitial entry points try AdMob and then AppLovin. Every reward path ends in Reward, which
 * calls GameManager.instance.GiveReward. The object is kept across scenes and reached through the
 * static instance set in Start.
 */
using ChartboostSDK;
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertisementsManager : MonoBehaviour
{
    public static AdvertisementsManager instance;

    private InterstitialAd adMob_Interstitial_1;
    private InterstitialAd adMob_Interstitial_2;
    private RewardBasedVideoAd adMob_RewardedVideo_1;
    private BannerView adMob_Banner;
    /// <summary>
    /// Filled by OnRequestInterstitial and cleared on failure, close and expiry. ShowAdColony shows
    /// an ad only while this is non-null.
    /// </summary>
    private AdColony.InterstitialAd AdColonyInterstitial; 

#region variables

    [Header("Interstitials ID")]

    [Header("AdMob")]
    public string AdMobInterstitialID_1;
    public string AdMobInterstitialID_2;
    public string AdMobRewardedVideoID_1;
    [Header("Banner ID")]
    public string AdMobBannerID;

    [Header("AdColony")]
    public string AdColonyAppID;
    public string AdColonyZoneID;
    [Header("UnityAds")]
    public string UnityGameId;

    private bool isAdColonyInitialized;
    private bool isAdColonyAvailable;
    /// <summary>
    /// Stops the handlers being added again each time RequestAdmobReward_1 runs after a close.
    /// Without it, every reload would stack another pair of handlers on the shared rewarded-video
    /// object.
    /// </summary>
    private bool AdMobRewardBasedEventHandlersSet;
    /// <summary>
    /// Raised by the AdMob reward callback and consumed by Update, which grants the reward on the
    /// next frame.
    /// </summary>
    private bool shouldRewardUser;
    
    [HideInInspector]
    public bool isAdsTime;
    
    string appversion;
    bool isAppNextLoaded;

    private GameObject homeAdsTime;
    private GameObject restartAdsTime;

    #endregion

    void Start()
    {
        // A second manager, brought by loading this scene again, leaves so the kept one alone
        // answers the static ad events.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
        
        RequestAdmobInterstitial_1();
        RequestAdmobInterstitial_2();
        InitializeAdMobReward_1();
        RequestAdMobBanner();
        // The AdColony handlers are attached before ConfigureAdColony so that
        // OnConfigurationCompleted already has its handler when configuration finishes.
        AdColonyHandlers();
        ConfigureAdColony();
        InitializeAppLovin();
        SetupChartboostHandlers();
        InitializeUnityAds();
    }

    #region AdMob

    #region Interstitials

    /// <summary>
    /// AdMob interstitials are single-use. Each close destroys this object and calls this method
    /// again to build and load a fresh one, and the close handler is added once to each new object.
    /// </summary>
    void RequestAdmobInterstitial_1()
    {
        adMob_Interstitial_1 = new InterstitialAd(AdMobInterstitialID_1);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_1.LoadAd(request);
        adMob_Interstitial_1.OnAdClosed += AdMob_Interstitial_1_OnAdClosed;
    }

    /// <summary>
    /// Returns false without requesting a new ad when none is loaded, so the caller falls back to
    /// another network. Reloading happens only after a close.
    /// </summary>
    public bool ShowAdmobInterstitial_1()
    {
        if (adMob_Interstitial_1.IsLoaded())
        {
            adMob_Interstitial_1.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    void DestroyAdmobInterstitial_1()
    {
        if (adMob_Interstitial_1 != null)
        {
            adMob_Interstitial_1.Destroy();
        }
    }

    private void AdMob_Interstitial_1_OnAdClosed(object sender, EventArgs e)
    {
        DestroyAdmobInterstitial_1();
        RequestAdmobInterstitial_1();
    }

    void RequestAdmobInterstitial_2()
    {
        adMob_Interstitial_2 = new InterstitialAd(AdMobInterstitialID_2);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_2.LoadAd(request);
        adMob_Interstitial_2.OnAdClosed += AdMob_Interstitial_2_OnAdClosed;
    }

    public bool ShowAdmobInterstitial_2()
    {
        if (adMob_Interstitial_2.IsLoaded())
        {
            adMob_Interstitial_2.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    void DestroyAdmobInterstitial_2()
    {
        if (adMob_Interstitial_2 != null)
        {
            adMob_Interstitial_2.Destroy();
        }
    }

    private void AdMob_Interstitial_2_OnAdClosed(object sender, EventArgs e)
    {
        DestroyAdmobInterstitial_2();
        RequestAdmobInterstitial_2();
    }

    #endregion

    #region Rewarded Video

    void InitializeAdMobReward_1()
    {
        adMob_RewardedVideo_1 = RewardBasedVideoAd.Instance;
        RequestAdmobReward_1();
    }

    void RequestAdmobReward_1()
    {
        AdRequest request = new AdRequest.Builder().Build();
        adMob_RewardedVideo_1.LoadAd(request, AdMobRewardedVideoID_1);
        

        if(!AdMobRewardBasedEventHandlersSet)
        {
            adMob_RewardedVideo_1.OnAdRewarded += AdMob_RewardedVideo_1_OnAdRewarded;
            adMob_RewardedVideo_1.OnAdClosed += AdMob_RewardedVideo_1_OnAdClosed;
            AdMobRewardBasedEventHandlersSet = true;
        }
        
    }

    /// <summary>
    /// Every close, rewarded or not, starts loading the next video so that ShowAdmobRewardedVideo_1
    /// can succeed again.
    /// </summary>
    void AdMob_RewardedVideo_1_OnAdClosed (object sender, EventArgs e)
    {
        RequestAdmobReward_1();
    }

    /// <summary>
    /// Only raises shouldRewardUser. Update calls Reward on the following frame rather than inside
    /// this SDK callback.
    /// </summary>
    void AdMob_RewardedVideo_1_OnAdRewarded (object sender, Reward e)
    {
        shouldRewardUser = true;
    }

    public bool ShowAdmobRewardedVideo_1()
    {
        if (adMob_RewardedVideo_1.IsLoaded())
        {
            adMob_RewardedVideo_1.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    #region Banner

    /// <summary>
    /// Builds a SmartBanner at the bottom of the screen. It is hidden right after LoadAd, so it
    /// stays off screen until ShowAdMobBanner is called.
    /// </summary>
    void RequestAdMobBanner()
    {
        adMob_Banner = new BannerView(AdMobBannerID, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Banner.LoadAd(request);
        adMob_Banner.Hide();
        adMob_Banner.OnAdLoaded += AdMob_Banner_OnAdLoaded;
        adMob_Banner.OnAdFailedToLoad += AdMob_Banner_OnAdFailedToLoad;
    }

    void AdMob_Banner_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Admob Banner fasiled to load " + e.Message);
    }

    void AdMob_Banner_OnAdLoaded(object sender, EventArgs e)
    {

    }

    public void ShowAdMobBanner()
    {
        if (adMob_Banner != null)
        {
            adMob_Banner.Show();
        }
    }

    public void HideAdMobBanner()
    {
        if (adMob_Banner != null)
        {
            adMob_Banner.Hide();
        }
    }

    #endregion

    #endregion

    #region AppLovin

    void InitializeAppLovin()
    {
        AppLovin.InitializeSdk();
        AppLovin.LoadRewardedInterstitial();
        // Registers this object's name with the AppLovin plugin, which delivers its event strings
        // to onAppLovinEventReceived.
        AppLovin.SetUnityAdListener(gameObject.name);
    }

    /// <summary>
    /// numberOfInterstitial goes to ShowInterstitial as the placement: "1" from the splash path and
    /// "2" from the restart path. With nothing preloaded, the method starts a preload and returns
    /// false, so a later call can succeed.
    /// </summary>
    public bool ShowAppLovinInterstitial(string numberOfInterstitial)
    {
        if(AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial(numberOfInterstitial);
            return true;
        }
        else
        {
            AppLovin.PreloadInterstitial();
            return false;
        }
        
    }

    /// <summary>
    /// Shows the "Rewarded1" placement only when an incentivized ad is ready. The next one is
    /// loaded when the HIDDENREWARDED event arrives.
    /// </summary>
    public bool ShowAppLovinRewardedVideo()
    {
        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial("Rewarded1");
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Events are matched by substring. The approval event grants the reward, and hiding a rewarded
    /// ad loads the next one. Load success and failure are received but not acted on.
    /// </summary>
    void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            Debug.Log("AppLovin - Nikola ti je dao nagradu budi zahvalan");
            // Reward the user
            Reward();
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
            // An ad was successfully loaded.
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            // An ad was not successfully loaded
        }
    }

#endregion

    #region AdColony

    void AdColonyHandlers()
    {
        AdColony.Ads.OnConfigurationCompleted += delegate (System.Collections.Generic.List<AdColony.Zone> zones_)
        {
            // A null or empty zone list leaves isAdColonyInitialized false and requests nothing.
            // Otherwise the first interstitial request is made here.
            if (zones_ == null || zones_.Count <= 0)
            {
               return;
            }
            isAdColonyInitialized = true;
            RequestAdColony();
        };

        AdColony.Ads.OnRequestInterstitial += delegate (AdColony.InterstitialAd ad_)
        {
            AdColonyInterstitial = ad_;
            isAdColonyAvailable = true;
            
        };

        AdColony.Ads.OnRequestInterstitialFailed += delegate ()
        {
           
            // Request failed, inventory unfilled.
            isAdColonyAvailable = false;
            AdColonyInterstitial = null;
        };

        AdColony.Ads.OnOpened += delegate (AdColony.InterstitialAd ad_)
        {
            isAdColonyAvailable = false;
        };

        // After a close, the reference is dropped and the next ad is requested.
        AdColony.Ads.OnClosed += delegate (AdColony.InterstitialAd ad_)
        {
            isAdColonyAvailable = false;
            AdColonyInterstitial = null;
            RequestAdColony();
        };

        // An expiring ad is dropped without a new request. RequestAdColony runs only from
        // configuration and OnClosed.
        AdColony.Ads.OnExpiring += delegate (AdColony.InterstitialAd ad_)
        {
            AdColonyInterstitial = null;
            isAdColonyAvailable = false;
        };

        // Calls Reward straight from the SDK callback, unlike the AdMob path, which goes through
        // shouldRewardUser and Update.
        AdColony.Ads.OnRewardGranted += delegate (string zoneId, bool success, string name, int amount)
        {
            Debug.Log("AdColony - Nikola ti je dao nagradu budi zahvalan");
            Reward();
        };

        AdColony.Ads.OnCustomMessageReceived += delegate (string type, string message)
        {

        };
    }

    void ConfigureAdColony()
    {
        AdColony.AppOptions AdColonyAppOptions = new AdColony.AppOptions();
        AdColonyAppOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;
        var AdColonyZones = new string[1] { AdColonyZoneID };
        AdColony.Ads.Configure(AdColonyAppID, AdColonyAppOptions, AdColonyZones);
    }

    void RequestAdColony()
    {
        AdColony.AdOptions options = new AdColony.AdOptions();
        options.ShowPrePopup = true;
        options.ShowPostPopup = true;
        AdColony.Ads.RequestInterstitialAd(AdColonyZoneID, options);
    }

    /// <summary>
    /// Decides by the stored ad reference, not by isAdColonyAvailable.
    /// </summary>
    public bool ShowAdColony()
    {
        if (AdColonyInterstitial != null)
        {
            AdColony.Ads.ShowAd(AdColonyInterstitial);
            return true;
        }
        else
        {
            return false;
        }
    }

#endregion

    #region Chartboost

    /// <summary>
    /// A rewarded video is cached once Chartboost reports initialization. After that, another is
    /// cached here only through cacheChartboost.
    /// </summary>
    void SetupChartboostHandlers()
    {
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didInitialize += Chartboost_didInitialize;
    }

    private void Chartboost_didInitialize(bool obj)
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        Debug.Log("Chartboost - Nikola ti je dao nagradu budi zahvalan");
        Reward();
    }

    public void cacheChartboost()
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    public bool ShowChartboost()
    {
        if(Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
            return true;
        }
        else
        {
            return false;
        }

    }

    #endregion

    #region UnityAds

    void InitializeUnityAds()
    {
        Advertisement.Initialize(UnityGameId, false);
    }

    /// <summary>
    /// Uses the "rewardedVideo" placement and routes the result to AdCallbackHandler. Returns false
    /// when that placement isn't ready.
    /// </summary>
    public bool ShowUnityRewardAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackHandler;
        if(Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", options);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Only a finished view grants the reward; skipped and failed views are just logged.
    /// </summary>
    void AdCallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("UnityAds - Nikola gave you a reward, be grateful");
                Reward();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am so dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    #endregion
    
    public void Reward()
    {
        //Gives reward
        GameManager.instance.GiveReward();
        
    }
    
    public void DestroyInterstitials()
    {
        DestroyAdmobInterstitial_1();
        DestroyAdmobInterstitial_2();
        adMob_Banner.Destroy();
    }

    #region Ad calls

    /// <summary>
    /// Stops at the first network whose Show method returns true. For example, if AdMob has no
    /// loaded video and AppLovin is not ready, Unity Ads is tried next. When all five return false,
    /// NoAdsMethod runs instead.
    /// </summary>
    public void ShowRewardedVideo()
    {
        if (ShowAdmobRewardedVideo_1())
        {

        }
        else if (ShowAppLovinRewardedVideo())
        {

        }
        else if (ShowUnityRewardAd())
        {

        }
        else if (ShowAdColony())
        {

        }
        else if (ShowChartboost())
        {

        }
        else
        {
            GameManager.instance.NoAdsMethod();
        }
    }

    /// <summary>
    /// Splash interstitial
    /// </summary>
    public void ShowSplashInterstitial()
    {
        // Tries AdMob's first unit, then AppLovin placement "1". When neither is ready nothing is
        // shown, though the AppLovin call starts a preload.
        if (ShowAdmobInterstitial_1())
        {

        }
        else if (ShowAppLovinInterstitial("1"))
        {

        }
    }
    /// <summary>
    /// Game Restart interstitial
    /// </summary>
    public void ShowGameRestartInterstitial()
    {
        if (ShowAdmobInterstitial_2())
        {

        }
        else if (ShowAppLovinInterstitial("2"))
        {

        }
    }

    #endregion

    void Update()
    {
        // The flag is cleared before Reward runs, so two AdMob reward callbacks within one frame
        // still produce a single grant.
        if(shouldRewardUser)
        {
            shouldRewardUser = false;
            Reward();
        }
    }
}
