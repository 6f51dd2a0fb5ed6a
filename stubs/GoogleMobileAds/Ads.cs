// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an ad service with no network, so every ad request fails to fill.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    // Not SDK API: the test switches. fill makes requests load; closeEarly makes a shown ad close before its end. ResetWorld clears them.
    public static class AdService
    {
        public static bool fill;
        public static bool closeEarly;

        static AdService()
        {
            EngineLoop.onResetWorld += () => fill = closeEarly = false;
        }
    }

    public static class MobileAds
    {
        /// <summary>
        /// Does nothing in this stub, unlike the SDK, which starts the ads service.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        // Test devices change nothing here: no ad fills either way.
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top }

    public class Reward : EventArgs
    {
    }

    // The load/show logic shared by every ad format.
    public abstract class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool _loaded;

        protected void load()
        {
            // Here the result comes at once inside LoadAd and depends only on AdService.fill; the
            // SDK loads over the network and raises the event later.
            if (AdService.fill)
            {
                _loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                _loaded = false;
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            if (!_loaded)
            {
                return;
            }
            _loaded = false;
            // Opening, started, rewarded and closed all fire within this one call here, whereas
            // the SDK raises them as the ad actually plays.
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            played(!AdService.closeEarly);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void played(bool toEnd) { }

        public void Destroy()
        {
            _loaded = false;
        }
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            load();
        }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            load();
        }
    }

    public class RewardBasedVideoAd : AdBase
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd()
        {
            EngineLoop.onResetWorld += Destroy;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            load();
        }

        protected override void played(bool toEnd)
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            if (toEnd)
            {
                OnAdRewarded?.Invoke(this, new Reward());
            }
        }
    }
}
