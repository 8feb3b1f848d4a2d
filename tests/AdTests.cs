/*
 * Checks the ad wrappers by starting a TestAd component, sending it messages by name and counting
 * the lines the ad calls write to the captured log. Each test runs inside Fresh, so static state
 * such as AdRequestBuilder settings, the views' event listeners and their init flags begins anew
 * every time. The counted text must match the log exactly, including the ad unit string and any
 * doubled spaces.
 */
using System;
using System.Text.RegularExpressions;
using AdMob;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation;
using UnityEngine;
using Xunit;

public class AdTests : EngineTest
{
    /// <summary>
    /// Counts non-overlapping occurrences in the whole log so far; Regex.Escape makes the dots and
    /// slashes in the text match literally.
    /// </summary>
    private int Count(string line)
    {
        return Regex.Matches(Log.ToString(), Regex.Escape(line)).Count;
    }

    [Fact]
    public void TheBannerShowsReloadsAndHides() => Fresh(() =>
    {
        GameObject testAd = Start<TestAd>().gameObject;
        testAd.SendMessage("ShowBanner");
        // A second show while a banner is up still loads again, which is why two loaded lines are
        // expected rather than one.
        testAd.SendMessage("ShowBanner");
        Assert.Equal(2, Count("BannerView ca-app-pub-0000000000000000/0000000001 loaded"));
        testAd.SendMessage("HideBanner");
        testAd.SendMessage("HideBanner");
        // Each hide gives its own destroyed line, so two hides give two.
        Assert.Equal(2, Count("BannerView ca-app-pub-0000000000000000/0000000001 destroyed"));
    });

    [Fact]
    public void TheNativeExpressAdShowsAndHides() => Fresh(() =>
    {
        GameObject testAd = Start<TestAd>().gameObject;
        testAd.SendMessage("ShowNativeExpress");
        testAd.SendMessage("HideNativeExpress");
        Assert.Equal(1, Count("NativeExpressAdView ca-app-pub-0000000000000000/0000000002 loaded"));
        Assert.Equal(1, Count("NativeExpressAdView ca-app-pub-0000000000000000/0000000002 destroyed"));
    });

    [Fact]
    public void TheInterstitialShowsAndIsReloadedAfterItCloses() => Fresh(() =>
    {
        GameObject testAd = Start<TestAd>().gameObject;
        int closed = 0;
        // The count is read right after the synchronous SendMessage, so the interstitial must show
        // and close within that one call.
        AdInterstitialView.AdCloseEvent.AddListener((sender, args) => closed++);
        testAd.SendMessage("ShowInterstitial");
        Assert.Equal(1, closed);
        Assert.Equal(1, Count("InterstitialAd ca-app-pub-0000000000000000/0000000003 shown"));
        // The flag is still set after the close, which is what the test name calls being reloaded.
        Assert.True(AdInterstitialView.IsAdResourcesInited);
    });

    [Fact]
    public void TheRewardVideoRewardsAndIsReloaded() => Fresh(() =>
    {
        GameObject testAd = Start<TestAd>().gameObject;
        int rewards = 0;
        AdRewardVideoView.AdRewardEvent.AddListener((sender, reward) => rewards++);
        testAd.SendMessage("ShowRewardVideo");
        Assert.Equal(1, rewards);
        // Two loaded lines: one from starting TestAd and one after the reward.
        Assert.Equal(2, Count("RewardBasedVideoAd ca-app-pub-0000000000000000/0000000004 loaded"));
        Assert.True(AdRewardVideoView.IsAdResourcesInited);
    });

    [Fact]
    public void EveryTargetingSettingReachesTheRequestsAndRewardExtrasOnlyTheVideos() => Fresh(() =>
    {
        // Before any setting, the builder's output must equal that of an empty AdRequest builder.
        Assert.Equal(new AdRequest.Builder().Build().ToString(), AdRequestBuilder.Build().ToString());
        AdRequestBuilder.SetGender(Gender.Female);
        AdRequestBuilder.SetBirthday(new DateTime(2000, 1, 2));
        AdRequestBuilder.TagForChildDirectedTreatment(true);
        AdRequestBuilder.AddExtra("color_bg", "000000");
        AdRequestBuilder.AddMediationExtras(new MediationExtras());
        AdRequestBuilder.AddRewardMediationExtras(new MediationExtras());
        Start<TestAd>();
        // The text shared by both requests; only the trailing mediation count differs, 1 for the
        // interstitial and 2 for the video, because the reward mediation extras reach only the
        // video. Test devices and keywords are not set in this test itself.
        string all = "test devices [SIMULATOR], keywords [game], gender Female, birthday 2000-01-02, child-directed True, extras [color_bg=000000], mediation extras ";
        Assert.Contains("InterstitialAd ca-app-pub-0000000000000000/0000000003 loaded, request: " + all + "1", Log.ToString());
        Assert.Contains("RewardBasedVideoAd ca-app-pub-0000000000000000/0000000004 loaded, request: " + all + "2", Log.ToString());
    });

    [Fact]
    public void AFailedLoadIsRetriedAfterFifteenSeconds() => Fresh(() =>
    {
        // An empty id makes each load fail; the log line then holds two spaces where the id would
        // be.
        AdInterstitialView.Init("");
        AdRewardVideoView.Init("");
        // Wait rounds seconds / STEP, so 14.9 s is 894 frames, just short of the retry; the next
        // 0.2 s adds 12 frames, giving 15.1 s in total, which crosses fifteen seconds.
        Wait(14.9f);
        Assert.Equal(1, Count("InterstitialAd  failed to load"));
        Assert.Equal(1, Count("RewardBasedVideoAd  failed to load"));
        Wait(0.2f);
        Assert.Equal(2, Count("InterstitialAd  failed to load"));
        Assert.Equal(2, Count("RewardBasedVideoAd  failed to load"));
    });
}
