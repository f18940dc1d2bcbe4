/*
 * Checks the ad manager held by the GameManager singleton. A helper waits for both Google ads to
 * load. The tests then show and hide the banner, show an interstitial and wait for its
 * replacement, and pay a reward video first through Unity Ads and then through Google. Each test
 * reads the ad objects on adm.GgAdsMgr directly to see which network served.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Every test starts here so its asserts don't race the first loads; the test fails if the
    /// Google video and interstitial never both report ready.
    /// </summary>
    static ADManager Ads()
    {
        ADManager adm = GameManager.GetInstance().adm;
        Assert.True(Engine.RunUntil(() => adm.GoogleRewardVideoReady && adm.GoogleInterstitialReady));
        return adm;
    }

    [Fact]
    public void StartInitialisesTheAds()
    {
        ADManager adm = Ads();
        Assert.True(adm.GgAdsMgr.rewardBasedVideo.IsLoaded());
        Assert.True(adm.GgAdsMgr.interstitial.IsLoaded());
        Assert.True(Advertisement.IsReady("rewardedVideo"));
    }

    [Fact]
    public void BannerShowsHidesAndShowsAgainWithoutANewRequest()
    {
        ADManager adm = Ads();
        adm.ShowBanner();
        Assert.True(Engine.RunUntil(() => adm.GgAdsMgr.bannerView != null && adm.GgAdsMgr.bannerView.Visible));
        // Kept so the second show can be checked to reuse this same view instead of requesting a
        // new one.
        BannerView banner = adm.GgAdsMgr.bannerView;

        adm.HideBanner();
        Assert.False(banner.Visible);

        adm.ShowBanner();
        Assert.True(Engine.RunUntil(() => banner.Visible));
        Assert.Same(banner, adm.GgAdsMgr.bannerView);
        adm.HideBanner();
    }

    [Fact]
    public void InterstitialShowsAndTheNextOneLoadsWhenItCloses()
    {
        ADManager adm = Ads();
        InterstitialAd shown = adm.GgAdsMgr.interstitial;
        adm.ShowIntersect();
        Assert.True(shown.Visible);

        // The next interstitial must be a different object that replaces the one shown, and it
        // must already be loaded.
        Assert.True(Engine.RunUntil(() => !shown.Visible && adm.GoogleInterstitialReady && adm.GgAdsMgr.interstitial != shown));
        Assert.True(adm.GgAdsMgr.interstitial.IsLoaded());
    }

    [Fact]
    public void RewardVideoRewardsOnceThroughUnityAdsElseThroughGoogle()
    {
        ADManager adm = Ads();
        int rewards = 0;
        Assert.True(adm.IsRewardVideoReady);
        adm.ShowRewardVideo(() => rewards++);
        // With Unity Ads ready the reward is paid once, and the still-loaded Google video shows
        // that Google was not used.
        Engine.Run(0.3f);
        Assert.Equal(1, rewards);
        // Google's video was not used.
        Assert.True(adm.GgAdsMgr.rewardBasedVideo.IsLoaded());

        try
        {
            // In this round the reward is expected from Google: it is paid once, Google's video
            // reloads, and the extra 0.2 s shows that no second payment follows.
            Advertisement.Initialize("");
            Assert.True(adm.IsRewardVideoReady);
            adm.ShowRewardVideo(() => rewards++);
            Assert.True(Engine.RunUntil(() => rewards == 2));
            Assert.True(Engine.RunUntil(() => adm.GoogleRewardVideoReady));
            Engine.Run(0.2f);
            Assert.Equal(2, rewards);
        }
        finally
        {
            // Restores the configured Unity Ads id so later tests see the usual set-up.
            Advertisement.Initialize(ADInfo.Instance.Unity_Ad_GameId);
        }
    }
}
