/*
 * Wraps the Google Mobile Ads SDK behind one lazily created instance. Init starts the SDK,
 * subscribes to the rewarded-video events and preloads one interstitial and one rewarded video.
 * Each Show call either displays a loaded ad or, when none is ready, starts a new load so a later
 * call can succeed. Closing an interstitial or a rewarded video always starts the next load.
 * Rewarded results pass through shared fields: the opening event clears _isVideoComplete, the
 * rewarded event sets it, and the closed event reports it to the stored callback and then clears
 * that callback. Init must run before any Show call, because the ad fields stay null until then.
 */
using System;
using GoogleMobileAds.Api;
using ELROREL.Core;

namespace Assets.Game.Scripts.Data
{
    public class AdsHelper
    {
        /// <summary>
        /// Created on the first read of Instance and never replaced afterwards; the private
        /// constructor prevents any other instance.
        /// </summary>
        private static AdsHelper _Instance;

        /// <summary>
        /// Read by createAdRequest on every load, so it must be set before the first request; Init
        /// assigns it before requesting anything.
        /// </summary>
        private bool _enableTestMode;
        private BannerView _bannerView;
        private InterstitialAd _interstitialAd;
        /// <summary>
        /// This is the SDK's shared RewardBasedVideoAd.Instance, so the handlers bound in Init stay
        /// attached to this one object across reloads.
        /// </summary>
        private RewardBasedVideoAd _rewardBasedVideoAd;

        /// <summary>
        /// True only if the rewarded event fired after the last opening; it is read once on close
        /// to choose between the success and failure reports.
        /// </summary>
        private bool _isVideoComplete;
        /// <summary>
        /// Multicast delegate: each successful Show adds the caller's callback, and the close
        /// handler invokes all of them once and then sets the field to null.
        /// </summary>
        private Action<bool, string> _rewardedCallback;

        private AdsHelper()
        {

        }

        public static AdsHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new AdsHelper();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Handlers are attached here only, because the rewarded ad object is reused; a second Init
        /// would attach them again, so each handler would run twice per event.
        /// </summary>
        public void Init(bool enableTestMode)
        {
            string appid = "YOUR_ADMOB_APP_ID";
            MobileAds.Initialize(appid);

            _enableTestMode = enableTestMode;

            _rewardBasedVideoAd = RewardBasedVideoAd.Instance;
            _rewardBasedVideoAd.OnAdLoaded += handleRewardBasedVideoAdLoaded;
            _rewardBasedVideoAd.OnAdFailedToLoad += handleRewardBasedVideoAdFailedToLoad;
            _rewardBasedVideoAd.OnAdOpening += handleRewardBasedVideoAdOpening;
            _rewardBasedVideoAd.OnAdStarted += handleRewardBasedVideoAdStarted;
            _rewardBasedVideoAd.OnAdClosed += handleRewardBasedVideoAdClosed;
            _rewardBasedVideoAd.OnAdRewarded += handleRewardBasedVideoAdRewarded;
            _rewardBasedVideoAd.OnAdLeavingApplication += handleRewardBasedVideoAdLeavingApplication;

            // Both full-screen formats are preloaded so the first Show call can find a loaded ad;
            // a banner is only created through RequestBannerView.
            requestInterstitialAd();
            requestRewardBasedVideoAd();
        }

        /// <summary>
        /// Builds a new request for every load. In test mode the listed devices are registered as
        /// test devices; otherwise a plain request is sent.
        /// </summary>
        private AdRequest createAdRequest()
        {
            if (_enableTestMode)
            {
                return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
            }
            else
            {
                return new AdRequest.Builder().Build();
            }
        }

        private void requestBannerView()
        {
            string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
            _bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);
            _bannerView.OnAdLoaded += handleBannerViewAdLoaded;
            _bannerView.OnAdFailedToLoad += handleBannerViewAdFailedToLoad;
            _bannerView.OnAdOpening += handleBannerViewAdOpening;
            _bannerView.OnAdClosed += handleBannerViewAdClosed;
            _bannerView.OnAdLeavingApplication += handleBannerViewAdLeavingApplication;
            _bannerView.LoadAd(createAdRequest());
        }

        private void requestInterstitialAd()
        {
            string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
            // A new InterstitialAd with fresh handlers is built for every load, and the previous
            // one is destroyed first.
            if (_interstitialAd != null)
            {
                _interstitialAd.Destroy();
            }
            _interstitialAd = new InterstitialAd(adUnitId);
            _interstitialAd.OnAdLoaded += handleInterstitialAdLoaded;
            _interstitialAd.OnAdFailedToLoad += handleInterstitialAdFailedToLoad;
            _interstitialAd.OnAdOpening += handleInterstitialAdOpening;
            _interstitialAd.OnAdClosed += handleInterstitialAdClosed;
            _interstitialAd.OnAdLeavingApplication += handleInterstitialAdLeavingApplication;
            _interstitialAd.LoadAd(createAdRequest());
        }

        /// <summary>
        /// Unlike the interstitial, the rewarded ad object is reused and is just asked to load
        /// again with a new request.
        /// </summary>
        private void requestRewardBasedVideoAd()
        {
            string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
            _rewardBasedVideoAd.LoadAd(createAdRequest(), adUnitId);
        }

        /// <summary>
        /// Replaces any existing banner. The old view is destroyed first, so this class never holds
        /// two banners at once, and then a new one is created and loaded.
        /// </summary>
        public void RequestBannerView()
        {
            if (_bannerView != null)
            {
                _bannerView.Destroy();
                _bannerView = null;
            }
            requestBannerView();
        }

        public void DestroyBannerView()
        {
            if (_bannerView != null)
            {
                _bannerView.Destroy();
                _bannerView = null;
            }
        }

        /// <summary>
        /// If no interstitial is ready, nothing is shown and a new load starts instead; the caller
        /// is not told which case happened.
        /// </summary>
        public void ShowInterstitialAd()
        {
            if (_interstitialAd.IsLoaded())
            {
                _interstitialAd.Show();
            }
            else
            {
                requestInterstitialAd();
            }
        }

        /// <summary>
        /// The callback is stored only when a video is actually shown. Otherwise it is answered at
        /// once with the load-failure message, and a reload starts.
        /// </summary>
        public void ShowRewardBasedVideoAd(Action<bool, string> callback)
        {
            if (_rewardBasedVideoAd.IsLoaded())
            {
                // += keeps earlier callbacks, so if Show succeeds twice before a close, both
                // callbacks are invoked when the video closes.
                _rewardedCallback += callback;
                _rewardBasedVideoAd.Show();
            }
            else
            {
                if (callback != null)
                {
                    callback.Invoke(true, "Video load failed");
                }
                Debuger.Log("[AdsHelper]: Video load failed");
                requestRewardBasedVideoAd();
            }
        }

        private void handleBannerViewAdLoaded(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: BannerView AdLoaded");
        }

        private void handleBannerViewAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debuger.Log("[AdsHelper]: BannerView AdFailedToLoad : " + args.Message);
        }

        private void handleBannerViewAdOpening(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: BannerView AdOpening");
        }

        private void handleBannerViewAdClosed(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: BannerView AdClosed");
        }

        private void handleBannerViewAdLeavingApplication(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: BannerView AdLeavingApplication");
        }

        private void handleInterstitialAdLoaded(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: Interstitial AdLoaded");
        }

        private void handleInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debuger.Log("[AdsHelper]: Interstitial AdFailedToLoad : " + args.Message);
        }

        private void handleInterstitialAdOpening(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: Interstitial AdOpening");
        }

        private void handleInterstitialAdClosed(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: Interstitial AdClosed");
            // The next interstitial starts loading as soon as one closes, so a later
            // ShowInterstitialAd call can find one ready once that load finishes.
            requestInterstitialAd();
        }

        private void handleInterstitialAdLeavingApplication(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: Interstitial AdLeavingApplication");
        }

        private void handleRewardBasedVideoAdLoaded(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: RewardBasedVideo AdLoaded");
        }

        private void handleRewardBasedVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debuger.Log("[AdsHelper]: RewardBasedVideo AdFailedToLoad : " + args.Message);
        }

        private void handleRewardBasedVideoAdOpening(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: RewardBasedVideo AdOpening");
            // Reset at every opening so that a reward from an earlier video cannot mark this one
            // as complete.
            _isVideoComplete = false;
        }

        private void handleRewardBasedVideoAdStarted(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: RewardBasedVideo AdStarted");
        }

        private void handleRewardBasedVideoAdClosed(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: RewardBasedVideo AdClosed");
            // The next video is requested before the callback runs, so the reload is already under
            // way even if the callback throws.
            requestRewardBasedVideoAd();
            if (_rewardedCallback != null)
            {
                if (_isVideoComplete)
                {
                    _rewardedCallback.Invoke(true, "Video Complete");
                }
                else
                {
                    _rewardedCallback.Invoke(false, "Not Complete Video");
                }
                // Cleared after invoking so that a later close without a new Show call does not
                // report to old callers again.
                _rewardedCallback = null;
            }
        }

        private void handleRewardBasedVideoAdRewarded(object sender, Reward args)
        {
            Debuger.Log("[AdsHelper]: RewardBasedVideo AdRewarded");
            // Only marks the video as complete; the result reaches the caller when the close event
            // fires.
            _isVideoComplete = true;
        }

        private void handleRewardBasedVideoAdLeavingApplication(object sender, EventArgs args)
        {
            Debuger.Log("[AdsHelper]: RewardBasedVideo AdLeavingApplication");
        }
    }
}
