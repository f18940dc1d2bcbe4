/*
 * Wraps the Google Mobile Ads SDK. The constructor initializes the SDK with ADInfo's app id and
 * subscribes to the events of the shared RewardBasedVideoAd, so it must run before
 * RequestRewardBasedVideo. The Request methods load ads by unit id with a fresh CreateAdRequest
 * each time. The handlers write readiness flags onto GameManager.GetInstance().adm and issue a new
 * request after any interstitial or reward-video failure or close, which keeps one ad loading or
 * loaded at all times. The banner has only a loaded handler, so a banner that fails to load is not
 * requested again.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class GoogleMobileAdsMgr
{
    public BannerView bannerView;
    public InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;

    public GoogleMobileAdsMgr()
    {


        string appId = ADInfo.Instance.GoogleAD_appId;
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(appId);
        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
    }

    void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        GameManager.GetInstance().adm.GoogleRewardVideoReady = true;
        MonoBehaviour.print("谷歌激励视频准备好了");
    }

    /// <summary>
    /// Requests again at once, with no delay. Repeated failures therefore chain one request after
    /// another.
    /// </summary>
    private void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
    {
        this.RequestRewardBasedVideo();
    }

    /// <summary>
    /// The reward reaches ADManager here, separate from the close event, which only reloads.
    /// </summary>
    private void HandleRewardBasedVideoRewarded(object sender, EventArgs args)
    {
        GameManager.GetInstance().adm.OnRewardVideoFinish();
    }

    /// <summary>
    /// Both the reload request and the flag reset happen on close, so ADManager's ready check is
    /// false until the new OnAdLoaded fires.
    /// </summary>
    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
        GameManager.GetInstance().adm.GoogleRewardVideoReady = false;
    }

    /// <summary>
    /// Builds a new request each call. It registers the simulator and one device as test devices
    /// and adds a keyword, gender, birthday, the child-directed flag set to false, and one extra.
    /// </summary>
    public AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .AddTestDevice("339F6E7CCA009EE534B39AB1F2B7BDFF")
                .AddKeyword("game")
                .SetGender(Gender.Male)
                .SetBirthday(new DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }

    public void RequestBanner()
    {
        string adUnitId = ADInfo.Instance.GoogleAD_adUnitId_Banner;
        // Only an empty string stops here. A null id is not equal to string.Empty and goes on to
        // create the view.
        if (adUnitId == string.Empty)
        {
            return;
        }

        // Any earlier banner is destroyed before the field is replaced, so at most one BannerView
        // is held.
        if (bannerView != null)
        {
            this.bannerView.Destroy();
        }
        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleBannerAdLoaded;

        // Load a banner ad
        this.bannerView.LoadAd(this.CreateAdRequest());
    }
    private void HandleBannerAdLoaded(object sender, EventArgs args)
    {
        GameManager.GetInstance().adm.GoogleBannerReady = true;
        MonoBehaviour.print("谷歌banner准备好了");
    }

    public void RequestInterstitial()
    {
        string adUnitId = ADInfo.Instance.GoogleAD_adUnitId_Interstitial;
        if (adUnitId == string.Empty)
        {
            return;
        }
        // The old interstitial is destroyed before its replacement is made, because each
        // InterstitialAd loads only once.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }
        this.interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdClosed += HandleInterstitialClosed;

        // Load the interstitial with the request.
        AdRequest request = this.CreateAdRequest();
        this.interstitial.LoadAd(request);
    }
    private void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        GameManager.GetInstance().adm.GoogleInterstitialReady = true;
        MonoBehaviour.print("谷歌插页准备好了");
    }

    private void HandleInterstitialFailedToLoad(object sender, EventArgs args)
    {
        RequestInterstitial();
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        GameManager.GetInstance().adm.OnInterstitialClose();
        GameManager.GetInstance().adm.GoogleInterstitialReady = false;
        RequestInterstitial();
    }


    /// <summary>
    /// Reuses the shared rewardBasedVideo and passes the unit id with each load, instead of
    /// creating a new ad object.
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        string adUnitId = ADInfo.Instance.GoogleAD_adUnitId_RewardVideo;

        if (adUnitId == string.Empty)
        {
            return;
        }
        AdRequest request = this.CreateAdRequest();

        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }


    /// <summary>
    /// If the ad is not loaded, this only logs. ADManager calls it only after
    /// GoogleInterstitialReady is set.
    /// </summary>
    public void ShowInterstitial()
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet");
        }
    }
    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            MonoBehaviour.print("Reward based video ad is not ready yet");
        }
    }
}
