/*
 * Scripts the game through Enter, Boot and Do, then checks what the code saved or logged. The
 * checks read PlayerPrefs leaderboard and unlock keys, fields on Game and the player, and the ad
 * lines written to Out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, related cases in one test each.</summary>
public class Rules : Play
{
    [Fact]
    public void LeaderboardKeepsTheTenBestHighestFirst()
    {
        Enter();
        // Score sets the count, opens the name panel and submits the name, which records one
        // leaderboard entry.
        void Score(int score, string name)
        {
            Game.Count = score;
            Game.inputPanel.SetActive(true);
            Do("type " + name, "click OK");
        }
        string[] Names() => Enumerable.Range(1, 10).Select(i => PlayerPrefs.GetString(i + "HScoreName")).ToArray();
        Score(50, "A");
        Score(70, "B");
        Score(50, "C");
        // Equal scores keep arrival order, so C's 50 sits below A's 50, and unfilled slots read as
        // empty strings.
        Assert.Equal(new[] { "B", "A", "C", "", "", "", "", "", "", "" }, Names());
        for (var i = 0; i < 8; i++)
            Score(60, "D" + i);
        // The eight 60s go between B's 70 and A's 50 in arrival order, which pushes C out as the
        // eleventh entry.
        Assert.Equal(new[] { "B", "D0", "D1", "D2", "D3", "D4", "D5", "D6", "D7", "A" }, Names());
        Assert.StartsWith("LEADERBOARD\n\n1. B  -----  70\n2. D0  -----  60\n", Game.leaderboardText.text);
    }

    [Fact]
    public void SwipeDirectionSpeedCapAndSlowSwipes()
    {
        Enter();
        Do("click Play", "click Spin");
        // In each pair the direction is the same and only the screen half differs, and the
        // expected side flips between them.
        foreach (var (swipe, left) in new[]
        {
            ("100 300 100 900", true), ("600 300 600 900", false), ("100 900 100 300", false), ("600 900 600 300", true),
            ("600 300 100 300", true), ("600 1000 100 1000", false), ("100 300 600 300", false), ("100 1000 600 1000", true),
        })
        {
            Do($"swipe {swipe} 0.2");
            Assert.Equal(left, Game.player.isLeft);
        }
        // A full-screen swipe in zero seconds still leaves Speed near 150.
        Do("swipe 0 0 720 1280 0");
        Assert.InRange(Game.Speed, 149, 150);
        // A 10-pixel swipe over one second should leave Turn at 5.
        Do("click GameHome", "click QuitYes", "click Play", "click Spin", "swipe 100 300 110 300 1");
        Assert.Equal(5, Game.Turn);
    }

    [Fact]
    public void RewardedVideoFallsThroughTheNetworksInOrder()
    {
        Enter();
        var ads = AdvertisementsManager.instance;
        // No network loads another video once its first is shown.
        ads.AdMobRewardedVideoID_1 = ads.AdColonyZoneID = AppLovin.sdkKey = "";
        Do("click Play");
        // The three tabs with items 6 and 7 make six rewarded requests, one more than the five
        // networks.
        foreach (var tab in new[] { "Shape", "Center", "Tail" })
            Do("click " + tab, "click item 6", "click ConfYes", "wait 0.1", "click item 7", "click ConfYes", "wait 0.1");
        Assert.Equal(new[] { "AdMob", "AppLovin", "Unity Ads", "AdColony", "Chartboost" },
            Out.Split('\n').Where(l => l.Contains(" video ")).Select(l => l[..l.IndexOf(" video")].Replace(" rewarded", "")));
        // Only the sixth unlock, Part36, stays at 0.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, new[] { "Part15", "Part16", "Part25", "Part26", "Part35", "Part36" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("There are no ads currently, please try again later!", Game.confirmationText.text);
    }

    [Fact]
    public void InterstitialsFallBackFromAdMobToAppLovin()
    {
        Boot();
        Do("wait 6");
        var ads = AdvertisementsManager.instance;
        // With its ID emptied, AdMob's first interstitial should fall back to AppLovin's first.
        ads.AdMobInterstitialID_1 = "";
        ads.ShowAdmobInterstitial_1();
        Do("click Start");
        Assert.Contains("AppLovin interstitial 1", Out);
        Enter();
        ads = AdvertisementsManager.instance;
        ads.AdMobInterstitialID_2 = "";
        ads.ShowAdmobInterstitial_2();
        Do("click Play");
        for (var i = 0; i < 5; i++)
            Do("click Spin", "click GameHome", "click QuitYes", "click Play");
        Assert.Contains("AppLovin interstitial 2", Out);
    }
}
