// Plain stand-ins for the ad services Google Mobile Ads (GoogleMobileAds.Api) and Unity Ads
// (UnityEngine.Advertisements): no ads are shown. A load succeeds and raises its loaded event on a
// later frame, never inside the call; a show raises its closing events on a later frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // Nothing to start: the stand-in serves every ad unit.
        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public enum Gender
    {
        Male,
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder SetGender(Gender gender) => this;
            public Builder SetBirthday(DateTime birthday) => this;
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom,
    }

    /// <summary>
    /// What the three ad kinds share: a load that succeeds a frame later, and Show.
    /// </summary>
    public class Ad
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Whether the ad is on screen.
        /// </summary>
        public bool Visible { get; protected set; }

        public void LoadAd(AdRequest request)
        {
            Engine.NextFrame(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public virtual void Show()
        {
            loaded = false;
            Visible = true;
            Engine.NextFrame(() =>
            {
                Visible = false;
                Closed();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        protected virtual void Closed()
        {
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        /// <summary>
        /// A banner stays on screen until it is hidden.
        /// </summary>
        public override void Show()
        {
            Visible = true;
        }

        public void Hide()
        {
            Visible = false;
        }

        public void Destroy()
        {
            Visible = false;
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void Destroy()
        {
            Visible = false;
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            LoadAd(request);
        }

        /// <summary>
        /// The video is watched to its end: rewarded, then closed.
        /// </summary>
        protected override void Closed()
        {
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string gameId;

        public static void Initialize(string gameId)
        {
            Advertisement.gameId = gameId;
        }

        /// <summary>
        /// Ready for any placement once initialised with a game id.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return !string.IsNullOrEmpty(gameId);
        }

        /// <summary>
        /// The ad is watched to its end and reported a frame later.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.NextFrame(() => showOptions.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
