/*
 * Each test launches the game through Play's Boot or Enter, with a PlayerPrefs file of its own,
 * and drives it only with the start's typed commands: wait, click, swipe, drag, key and type. It
 * then checks panel visibility, PlayerPrefs, fades on the simulated clock and the lines the game
 * printed into Out. Calling Enter a second time inside a test relaunches the game over the same
 * prefs file, which is how several tests check that a choice survives a restart. The engine keeps
 * static state, so the tests run one at a time.
 */
using System.IO;
using System.Linq;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One short test for each job the game offers, played as a user plays it.</summary>
public class Jobs : Play
{
    [Fact]
    public void Splash()
    {
        Boot();
        var splash = Object.FindObjectOfType<SimpleHideSplash>();
        Do("wait 2.4");
        // The waits add up to 2.4, 3.1, 5.9 and 6.1 seconds of simulated time. At 2.4 s the
        // overlay has faded fully out and every ad network reports a video ready; by 3.1 s the
        // overlay is back to full alpha.
        Assert.Equal(0, splash.overlay.canvasRenderer.GetAlpha());
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded() && AppLovin.IsIncentInterstitialReady() && Advertisement.IsReady("rewardedVideo")
            && Chartboost.hasRewardedVideo(CBLocation.Default));
        Do("wait 0.7");
        Assert.Equal(1, splash.overlay.canvasRenderer.GetAlpha());
        Assert.True(splash.loading.activeSelf);
        Do("wait 2.8");
        // The start button is still hidden at 5.9 s and shown by 6.1 s, and Enter's "wait 6"
        // relies on that.
        Assert.False(splash.startButton.activeSelf);
        Do("wait 0.2");
        Assert.True(splash.startButton.activeSelf && !splash.loading.activeSelf);
        // The Java-side call is printed as "Android class.member(args)". Only the text up to the
        // first argument is matched.
        Assert.Contains("AlarmReceiver.setNotification(Spinner, ", Out);
        // NeverSleep is -1, so the screen is kept from sleeping while the game runs.
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void EnterTheGame()
    {
        Enter();
        Assert.Contains("AdMob interstitial ca-app-pub-0000000000000000/0000000001", Out);
        Assert.True(Game.homePanel.activeSelf && BannerView.showing);
        // Each part kind has seven keys, for example Part10 to Part16. A first launch unlocks the
        // first five and leaves the last two at 0, and these are the locked items 6 and 7 that
        // later tests use.
        foreach (var kind in new[] { "Part1", "Part2", "Part3" })
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 0, 0 }, Enumerable.Range(0, 7).Select(i => PlayerPrefs.GetInt(kind + i)));
    }

    [Fact]
    public void PartsShop()
    {
        Enter();
        Do("click Play");
        Assert.True(Game.spinnerPanel.activeSelf && !Game.homePanel.activeSelf && !BannerView.showing);
        var shop = Object.FindObjectOfType<ShopHandler>();
        // Each tab shows its own first part and marks only its own button as pressed. For Center
        // the expected sprites are shape_normal, center_pressed and tail_normal, in that button
        // order.
        foreach (var (tab, part) in new[] { ("Center", "part2_0"), ("Tail", "part3_0"), ("Shape", "part1_0") })
        {
            Do("click " + tab);
            Assert.Equal(part, Items()[0]);
            Assert.Equal(new[] { "Shape", "Center", "Tail" }.Select(t => t.ToLower() + (t == tab ? "_pressed" : "_normal")),
                new[] { shop.shape, shop.center, shop.tail }.Select(b => b.GetComponent<Image>().sprite.name));
        }
    }

    [Fact]
    public void PickAPart()
    {
        Enter();
        // Item numbers count from 1 but sprite names from 0. Item 2 on Shape gives part1_1, item 3
        // on Center gives part2_2, and item 1 on Tail gives part3_0.
        Do("click Play", "click item 2", "click Center", "click item 3", "click Tail", "click item 1");
        // Part walks depth first-children down from the spinner, so depths 1, 2 and 3 reach the
        // shape, center and tail images.
        foreach (var spinner in new[] { Game.player.transform, Game.previewSpinner.transform })
            Assert.Equal(new[] { "part1_1", "part2_2", "part3_0" }, new[] { 1, 2, 3 }.Select(depth => Part(spinner, depth)));
    }

    [Fact]
    public void UnlockWithARewardedVideo()
    {
        Enter();
        Do("click Play", "click item 6");
        Assert.Equal("Do you want to watch Video to unlock this item?", Game.confirmationText.text);
        Assert.True(Game.confYes.activeSelf && Game.confNo.activeSelf && !Game.confOK.activeSelf);
        // Item 6 is declined and item 7 accepted. The 0.1 s wait lets the reward arrive before the
        // items are read.
        Do("click ConfNo", "click item 7", "click ConfYes", "wait 0.1");
        Assert.Contains("AdMob rewarded video", Out);
        // Items()[5..] covers items 6 and 7: only the accepted one has turned into its part
        // sprite.
        Assert.Equal(new[] { "lock", "part1_6" }, Items()[5..]);
        // Relaunching over the same prefs file shows that the unlock was saved.
        Enter();
        Do("click Play");
        Assert.Equal(new[] { "lock", "part1_6" }, Items()[5..]);
        // The splash scene loaded again brings its ads manager again: one video still unlocks once.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        // 6.1 s passes the time at which the splash shows its start button.
        Do("wait 6.1", "click Start", "click Play");
        var limit = GameManager.instance.Limit;
        Do("click item 6", "click ConfYes", "wait 0.1");
        // Limit must grow by exactly one even though the splash scene's ads manager now exists
        // twice.
        Assert.Equal(limit + 1, GameManager.instance.Limit);
        Assert.Equal("part1_5", Items()[5]);
    }

    [Fact]
    public void NoNetworkHasAVideo()
    {
        // With "--no-ads" the prompt changes to a single OK button, and dismissing it leaves the
        // item locked.
        Enter("--no-ads");
        Do("click Play", "click item 6", "click ConfYes");
        Assert.Equal("There are no ads currently, please try again later!", Game.confirmationText.text);
        Assert.True(Game.confOK.activeSelf && !Game.confYes.activeSelf && !Game.confNo.activeSelf);
        Do("click ConfOK");
        Assert.False(Game.confirmationPanel.activeSelf);
        Assert.Equal("lock", Items()[5]);
    }

    [Fact]
    public void PlayARound()
    {
        Enter();
        Do("click Play", "click Spin", "swipe 100 300 100 900 0.2", "wait 1");
        var effect = Game.player.effect.GetComponent<Image>().canvasRenderer;
        Assert.True(Game.canPlay && !Game.spinnerPanel.activeSelf);
        // One swipe brings Turn from 5 down to 4. Speed and Count are checked against ranges
        // rather than exact values.
        Assert.Equal(4, Game.Turn);
        Assert.InRange(Game.Speed, 50, 56);
        Assert.InRange(Game.Count, 8, 10);
        // The effect image fades down while the spinner turns and is back at full alpha once Speed
        // reaches 0.
        Assert.True(effect.GetAlpha() < 0.5f);
        var speed = Game.Speed;
        Do("drag 0.5");
        Assert.True(speed - Game.Speed > 30);
        Do("wait 10");
        Assert.Equal(0, Game.Speed);
        Assert.Equal(1, effect.GetAlpha());
        // Four more rounds are started and abandoned before the second interstitial id is expected
        // in Out.
        for (var i = 0; i < 4; i++)
            Do("click GameHome", "click QuitYes", "click Play", "click Spin");
        Assert.Contains("AdMob interstitial ca-app-pub-0000000000000000/0000000002", Out);
    }

    [Fact]
    public void EndOfARound()
    {
        Enter();
        Do("click Play", "click Spin");
        Round();
        var score = (int)Game.Count;
        Assert.True(Game.inputPanel.activeSelf && score > 0);
        Assert.Equal(Game.Count.ToString(), Game.inputPanelScore.text);
        Do("type Ana", "click OK");
        Assert.True(Game.leaderboardPanel.activeSelf && !Game.inputPanel.activeSelf);
        // Rows are printed as rank, name, five dashes and score. The empty second row shows the
        // default score of 0.
        Assert.Contains($"1. Ana  -----  {score}\n2.   -----  0\n", Game.leaderboardText.text);
    }

    [Fact]
    public void Leaderboard()
    {
        Enter();
        Do("click Leaderboard");
        Assert.True(Game.leaderboardPanel.activeSelf && BannerView.showing);
        Do("click LeaderboardBack");
        Assert.True(!Game.leaderboardPanel.activeSelf && Game.homePanel.activeSelf && BannerView.showing);
        Do("click Play", "click Spin", "click GameLeaderboard");
        Assert.True(Game.leaderboardPanel.activeSelf);
        Do("click LeaderboardBack");
        // Closing the leaderboard from inside a round returns to play with the banner hidden.
        Assert.True(!Game.leaderboardPanel.activeSelf && Game.canPlay && !BannerView.showing);
    }

    [Fact]
    public void EscapeClosesWhatIsOpen()
    {
        Enter();
        // Escape closes the open panel. On the plain home screen it opens the exit panel instead,
        // and from the spinner panel it goes back home.
        Do("click Leaderboard", "key Escape");
        Assert.False(Game.leaderboardPanel.activeSelf);
        Do("click Info", "key Escape");
        Assert.False(Game.infoPanel.activeSelf);
        Do("key Escape");
        Assert.True(Game.exitPanel.activeSelf);
        Do("key Escape", "click Play", "key Escape");
        Assert.True(!Game.exitPanel.activeSelf && !Game.spinnerPanel.activeSelf && Game.homePanel.activeSelf);
        Do("click Play", "click Spin", "key Escape");
        // During a round Escape asks through the quit panel rather than leaving at once.
        Assert.True(Game.quitPanel.activeSelf);
        Do("key Escape");
        Assert.False(Game.quitPanel.activeSelf);
    }

    [Fact]
    public void Exit()
    {
        Enter();
        // The exit panel appears between 0.2 s and 0.3 s after the click.
        Do("click Exit", "wait 0.2");
        Assert.False(Game.exitPanel.activeSelf);
        Do("wait 0.1");
        Assert.True(Game.exitPanel.activeSelf);
        Do("click ExitNo");
        // Engine.quit is set only by Application.Quit, so ExitNo must leave it false.
        Assert.False(Game.exitPanel.activeSelf || Engine.quit);
        Do("click Exit", "wait 0.3", "click ExitYes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void QuitARound()
    {
        Enter();
        Do("click Play", "click Spin", "swipe 100 300 100 900 0.2", "click GameHome", "click QuitNo");
        Assert.True(!Game.quitPanel.activeSelf && !Game.homePanel.activeSelf && Game.Speed > 0);
        Do("click GameHome", "click QuitYes");
        Assert.True(Game.homePanel.activeSelf && !Game.quitPanel.activeSelf && !Game.canPlay);
        // Quitting resets the round to Turn 5, Count 0 and Speed 0.
        Assert.Equal((5, 0, 0f), (Game.Turn, Game.Count, Game.Speed));
    }

    [Fact]
    public void Info()
    {
        Enter();
        Do("click Info");
        Assert.True(Game.infoPanel.activeSelf);
        Do("click InfoBack");
        Assert.False(Game.infoPanel.activeSelf);
    }

    [Fact]
    public void SoundAndMusic()
    {
        Enter();
        Do("click Sound", "click GameMusic");
        Enter();
        var sound = Object.FindObjectOfType<SoundManager>();
        // Both settings survive the relaunch, and every sound and music button shows its off
        // sprite.
        Assert.Equal(new[] { "sound_off", "sound_off", "music_off", "music_off" },
            sound.soundButton.Concat(sound.musicButton).Select(b => b.GetComponent<Image>().sprite.name));
        Do("click Play");
        // With sound off, clicking Play records no clip on the AudioSource.
        Assert.Empty(sound.GetComponent<AudioSource>().played);
        Assert.False(sound.musicSource.enabled);
        Do("click GameSound", "click GameMusic", "click SpinnerBack");
        Assert.True(sound.musicSource.enabled);
        // After sound is turned back on, exactly one click is recorded.
        Assert.Equal("click", sound.GetComponent<AudioSource>().played.Single().name);
    }

    [Fact]
    public void TotalGrowsAndIsRestored()
    {
        Enter();
        Do("click Play", "click Spin");
        Round();
        var first = (int)Game.Count;
        Do("click OK", "click LeaderboardBack");
        Round();
        // The second round must score at least 1, so Total is proved to add both rounds: first
        // plus second.
        Assert.True(Game.Count >= 1);
        Assert.Equal(first + (int)Game.Count, Game.Total);
        var total = Game.txtTotal.text;
        Enter();
        // The total text after a relaunch equals the text shown before it.
        Assert.Equal(total, Game.txtTotal.text);
    }

    [Fact]
    public void StoreLinks()
    {
        Enter();
        Do("click Rate", "click MoreApps", "click Share", "click Privacy");
        // The same buttons are clicked again after the store is switched. Privacy is clicked only
        // once, so its link appears once.
        Object.FindObjectOfType<RateMe>().Store = RateMe.SelectStore.Amazon_Store;
        Do("click Rate", "click MoreApps", "click Share");
        Assert.Equal(new[]
        {
            "OpenURL https://play.google.com/store/apps/details?id=com.example.spinner",
            "OpenURL https://play.google.com/store/apps/developer?id=Example+Games",
            "Android android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, https://play.google.com/store/apps/details?id=com.example.spinner)",
            "Android com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)",
            "OpenURL https://example.com/privacy",
            "OpenURL http://www.amazon.com/gp/mas/dl/android?p=com.example.spinner",
            "OpenURL http://www.amazon.com/gp/mas/dl/android?p=com.example.spinner&showAll=1",
            "Android android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, http://www.amazon.com/gp/mas/dl/android?p=com.example.spinner)",
            "Android com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)",
        }, Out.Split('\n').Where(l => l.StartsWith("OpenURL") || l.Contains("EXTRA_TEXT,") || l.Contains("startActivity")));
    }

    [Fact]
    public void Screenshots()
    {
        // Screenshots are written into the current directory, so a temporary folder becomes the
        // current directory. The finally block restores the old one and deletes the folder even
        // when an assert fails.
        var folder = Directory.CreateTempSubdirectory().FullName;
        var before = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(folder);
        try
        {
            Enter();
            Do("key S");
            // Files are numbered from 1, so the first S press gives 1.png and the second 2.png.
            Assert.Equal(new[] { "1.png" }, Directory.GetFiles(folder).Select(Path.GetFileName));
            Do("key S");
            Assert.True(File.Exists("2.png"));
        }
        finally
        {
            Directory.SetCurrentDirectory(before);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void AdsTestButtons()
    {
        Enter();
        // Twice: AdMob, AppLovin and AdColony load another video once one is shown, and AdMob another interstitial.
        for (var i = 0; i < 2; i++)
            Do("click OnAdMobRewarded", "click OnAppLovinRewarded", "click OnUnityAdsRewarded", "click OnAdColonyRewarded",
                "click OnChartboostRewarded", "click AdMobInterstitial", "click AppLovinInterstitial");
        // Seven lines come from the first pass and four from the second. Skip(1) drops the
        // interstitial line printed on entering, and each kept line loses its last word.
        Assert.Equal(new[] { "AdMob rewarded video", "AppLovin rewarded video", "Unity Ads video", "AdColony rewarded video",
            "Chartboost rewarded video", "AdMob interstitial", "AppLovin interstitial",
            "AdMob rewarded video", "AppLovin rewarded video", "AdColony rewarded video", "AdMob interstitial" },
            Out.Split('\n').Where(l => l.Contains(" video ") || l.Contains(" interstitial ")).Skip(1).Select(l => l[..l.LastIndexOf(' ')]));
    }
}
