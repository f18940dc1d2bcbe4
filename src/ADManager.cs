/*
 * Connects two ad networks, Google Mobile Ads through GoogleMobileAdsMgr and Unity Ads, behind one
 * set of show and hide calls. Init creates the Google manager, which starts loading a reward video
 * and an interstitial, and initializes Unity Ads with the game id from ADInfo. Each Show method is
 * async void and polls every 500 ms until isInit is true. A loading flag then turns away a second
 * concurrent call, and the method polls every 100 ms until a readiness flag is true before showing
 * the ad. The Google readiness flags are public fields that the Google load and close callbacks
 * set from outside.
 */
using GoogleMobileAds.Api;
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// 对接的第三方广告管理：unity、google
/// </summary>
public class ADManager
{
    public GoogleMobileAdsMgr GgAdsMgr;
    Action onReward;
    bool isInit = false;
    /// <summary>
    /// 对接的第三方激励视频是否可以显示
    /// </summary>
    public bool IsRewardVideoReady
    {
        get
        {
            // True when either the Google flag is set or Unity's "rewardedVideo" placement is
            // ready.
            return  GoogleRewardVideoReady ||  Advertisement.IsReady( "rewardedVideo");
        }
    }


    /// <summary>
    /// Contains no await, so it runs to the end synchronously. isInit is set last, so callers
    /// waiting in a Show loop go on only after Advertisement.Initialize has returned. Any later
    /// call does nothing.
    /// </summary>
    public async void Init()
    {
        if(!isInit)
        {
            MonoBehaviour.print("广告初始化");

            MonoBehaviour.print("初始化国外广告");
            GgAdsMgr = new GoogleMobileAdsMgr();
            GgAdsMgr.RequestRewardBasedVideo();
            GgAdsMgr.RequestInterstitial();

            Advertisement.Initialize(ADInfo.Instance.Unity_Ad_GameId);

            MonoBehaviour.print("广告初始化成功");

            isInit = true;
        }


    }

    #region 第三方广告调用
    /// <summary>
    /// The banner is requested once per ADManager, and later ShowBanner calls reuse the same
    /// bannerView.
    /// </summary>
    bool googleBannerRequested = false;
    #region 闺蜜
    public bool GoogleBannerReady;
    public bool GoogleInterstitialReady;
    public bool GoogleRewardVideoReady;
    public async void ShowBanner()
    {
        while (!isInit)
        {
            await Task.Delay(500);
            MonoBehaviour.print("等待初始化完成");
        }


        MonoBehaviour.print("开始显示bannder广告");
        // Returns early while a load is pending or a banner is already up. To show the banner
        // again after it is shown, HideBanner must run first.
        if (BannerLoading || BannerShowing)
        {
            MonoBehaviour.print("bannder广告读取中，return");
            return;
        }
        BannerLoading = true;


        if (!googleBannerRequested)
        {
            GgAdsMgr.RequestBanner();
            googleBannerRequested  = true;
        }


        // There is no timeout here. Until the load callback sets GoogleBannerReady, BannerLoading
        // stays true and every other ShowBanner call returns at the guard above.
        while (!GoogleBannerReady)
        {
            await Task.Delay(100);
            MonoBehaviour.print("等待广告加载完毕");
        }

        GgAdsMgr.bannerView.Show();
        MonoBehaviour.print("Google广告播放成功");

        UseUnityBanner = false;

        BannerShowing = true;
        BannerLoading = false;
    }
    #endregion


    #region 跳转后要停留的界面使用
    bool BannerLoading, BannerShowing, UseUnityBanner;
    /// <summary>
    /// Hides the view without destroying it. GoogleBannerReady and googleBannerRequested stay true,
    /// so the next ShowBanner skips both the request and the wait and shows the same view at once.
    /// </summary>
    public void HideBanner()
    {
        if (BannerShowing)
        {
            MonoBehaviour.print("隐藏Banner");
            GgAdsMgr.bannerView.Hide();
            BannerShowing = false;
        }
    }
    #endregion

    #region 插页
    public void OnInterstitialClose()
    {
        MonoBehaviour.print("插页关闭");
    }

    bool InterstitialLoading;
    public async void ShowIntersect()
    {
        while (!isInit)
        {
            await Task.Delay(500);
            MonoBehaviour.print("等待初始化完成");
        }



        MonoBehaviour.print("开始显示插页广告");
        // Only one call waits at a time. The Google close handler clears GoogleInterstitialReady
        // and requests a new ad, so the next call waits for that reload to finish.
        if (InterstitialLoading)
        {
            MonoBehaviour.print("广告读取中，return");
            return;
        }
        InterstitialLoading = true;

        while (!GoogleInterstitialReady)
        {
            await Task.Delay(100);
            MonoBehaviour.print("等待广告加载完毕");
        }

        GgAdsMgr.ShowInterstitial();
        MonoBehaviour.print("Google广告播放成功");

        InterstitialLoading = false;

    }
    #endregion

    #region 激励视频
    bool RewardVideoLoading;
    /// <summary>
    /// Only ShowResult.Finished grants the reward. On Skipped or Failed, onReward stays set until
    /// the next ShowRewardVideo overwrites it.
    /// </summary>
    void HandleRewardVideoShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            MonoBehaviour.print("unity激励视频完成");
            onReward?.Invoke();
            onReward = null;
        }
        MonoBehaviour.print("unity激励视频关闭");
    }


    /// <summary>
    /// Clearing onReward after invoking it means a second reward event does not grant the reward
    /// twice.
    /// </summary>
    public void OnRewardVideoFinish()
    {
        MonoBehaviour.print("激励视频完成");
        onReward?.Invoke();
        onReward = null;
    }
    /// <summary>
    /// 显示激励视频
    /// OnReward：视频播放完成后会回调这个方法
    /// </summary>
    /// <param name="OnReward"></param>
    public async void ShowRewardVideo(Action OnReward)
    {
        while (!isInit)
        {
            await Task.Delay(500);
            MonoBehaviour.print("等待初始化完成");
        }



        MonoBehaviour.print("开始显示激励视频广告");

        if (RewardVideoLoading)
        {
            MonoBehaviour.print("广告读取中，return");
            return;
        }
        // Set before waiting. It replaces any callback still pending from an earlier video.
        onReward = OnReward;
        RewardVideoLoading = true;
        while (!GoogleRewardVideoReady && !Advertisement.IsReady("rewardedVideo"))
        {
            await Task.Delay(100);
            MonoBehaviour.print("等待广告加载完毕");
        }




        // Unity is chosen whenever it is ready, even if Google is ready too. In that case the
        // Google flag stays true and its loaded video is kept for a later call.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions option = new ShowOptions();
            option.resultCallback = HandleRewardVideoShowResult;


            Advertisement.Show("rewardedVideo", option);
            MonoBehaviour.print("Unity广告播放成功");
        }
        else
        {
            GgAdsMgr.ShowRewardBasedVideo();
            MonoBehaviour.print("Google广告播放成功");
        }
        // Cleared as soon as Show has been started, not when the video ends.
        RewardVideoLoading = false;
    }
    #endregion

    #endregion


    /// <summary>
    /// Creates T once per closed type. It makes a GameObject named after T, marks it
    /// DontDestroyOnLoad, adds T as a component, and caches the result in a static field.
    /// </summary>
    public class GetInstance<T> where T : class, new()
    {
        static T _instance;
        public static T Instance()
        {
            if (GetInstance<T>._instance == null)
            {
                if (GetInstance<T>._instance == null)
                {
                    GameObject gameObject = new GameObject();
                    gameObject.name = typeof(T).Name;
                    UnityEngine.Object.DontDestroyOnLoad(gameObject);
                    GetInstance<T>._instance = (gameObject.AddComponent(typeof(T)) as T);
                }
            }
            return GetInstance<T>._instance;
        }
    }
}
