// Stand-in for the ad SDK's advertising manager: interstitials, rewarded videos, the banner, cross
// promotion with its suppression strategies, and the subscription offer the SDK raises once after
// launch. There is no ad network: an ad "plays" by printing, with the game's audio muted around it.
// While the phone is offline no interstitial, video or banner is available.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Hive.LLSdk
{
    public interface ILLAudioManager
    {
        void Mute();
        void UnMute();
    }

    /// <summary>
    /// What the game sets before the SDK starts (LLSdkExtension.AdvertisingManagerSettings).
    /// </summary>
    public class AdvertisingManagerSettings
    {
        public ILLAudioManager AudioManager { get; set; }
        public bool AutoshowCrossPromoOnStart { get; set; }
        public bool EnableBanner { get; set; } = true;
        public bool EnableCrossPromo { get; set; } = true;
        public bool EnableInterstitial { get; set; } = true;
        public bool EnableRewardedVideo { get; set; } = true;
    }

    public class AdvertisingManager
    {
        private static AdvertisingManager _instance;
        /// <summary>
        /// Launches counted by the SDK in this process (the first launch is session 1).
        /// </summary>
        private static int _sessionNumber;

        private readonly List<CrossPromoSuppressionStrategy> _suppressions = new List<CrossPromoSuppressionStrategy>();
        private readonly ILLAudioManager _audioManager;
        private bool _enableBanner;

        /// <summary>
        /// Raised once, one frame after the host runs, with (appLaunch: true, session number).
        /// </summary>
        public static event Action<bool, int> ShowSubscriptionsOffer;

        private AdvertisingManager(AdvertisingManagerSettings settings)
        {
            _audioManager = settings.AudioManager;
            _enableBanner = settings.EnableBanner;
            EnableCrossPromo = settings.EnableCrossPromo;
            EnableInterstitial = settings.EnableInterstitial;
            EnableRewardedVideo = settings.EnableRewardedVideo;
            AutoshowCrossPromoOnResume = true;
        }

        /// <summary>
        /// The manager of the running SDK; before the host starts, one with the default settings.
        /// </summary>
        public static AdvertisingManager Instance
        {
            get { return _instance ?? (_instance = new AdvertisingManager(new AdvertisingManagerSettings())); }
        }

        public bool EnableCrossPromo { get; set; }
        public bool EnableInterstitial { get; set; }
        public bool EnableRewardedVideo { get; set; }

        /// <summary>
        /// Turning the banner off also takes a shown banner down.
        /// </summary>
        public bool EnableBanner
        {
            get { return _enableBanner; }
            set
            {
                if (!value)
                    HideBanner();
                _enableBanner = value;
            }
        }

        public bool BannerShown { get; private set; }

        /// <summary>
        /// When true, cross promotion shows by itself each time the app resumes (unless suppressed).
        /// </summary>
        public bool AutoshowCrossPromoOnResume { get; set; }

        private static bool Online
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public bool CrossPromoSuppressed
        {
            get { return _suppressions.Any(s => s.Suppresses); }
        }

        public bool IsInterstitialAvailable(string placement)
        {
            return EnableInterstitial && Online;
        }

        public bool IsVideoAvailable(string placement)
        {
            return EnableRewardedVideo && Online;
        }

        public void ShowInterstitial(string key, Action<bool> callback)
        {
            Play(EnableInterstitial, "interstitial", key, callback);
        }

        public void ShowVideo(string placement, string key, Action<bool> callback)
        {
            Play(EnableRewardedVideo, "rewarded video", key, callback);
        }

        public void ShowBanner()
        {
            if (!EnableBanner || BannerShown)
                return;
            if (!Online)
            {
                Debug.Log("Ads: no banner (offline)");
                return;
            }
            BannerShown = true;
            Debug.Log("Ads: banner shown");
        }

        public void HideBanner()
        {
            if (!BannerShown)
                return;
            BannerShown = false;
            Debug.Log("Ads: banner hidden");
        }

        public void ShowCrossPromo(float x, float y)
        {
            if (!EnableCrossPromo)
                Debug.Log("Ads: cross promo not shown (disabled)");
            else if (CrossPromoSuppressed)
                Debug.Log("Ads: cross promo not shown (suppressed)");
            else
                Debug.Log("Ads: cross promo shown");
        }

        /// <summary>
        /// Cross promotion stays off while any strategy handed here still suppresses it.
        /// </summary>
        public void SuppressCrossPromo(CrossPromoSuppressionStrategy strategy)
        {
            if (strategy != null && !_suppressions.Contains(strategy))
                _suppressions.Add(strategy);
        }

        /// <summary>
        /// The SDK starts: a fresh manager with the settings, one more session, the cross promo at
        /// start if asked for, and the subscription offer one frame later.
        /// </summary>
        internal static void Start(AdvertisingManagerSettings settings)
        {
            AdvertisingManager manager = new AdvertisingManager(settings);
            _instance = manager;
            _sessionNumber++;
            HiveFoundation foundation = HiveFoundation.Instance;
            foundation.Resume += manager.OnResume;
            Debug.Log("Ads: started (session " + _sessionNumber + ")");
            if (settings.AutoshowCrossPromoOnStart)
                manager.ShowCrossPromo(0f, 0f);
            foundation.StartCoroutine(RaiseSubscriptionsOffer(_sessionNumber));
        }

        private static IEnumerator RaiseSubscriptionsOffer(int session)
        {
            yield return null;
            Debug.Log("Ads: subscriptions offer (app launch, session " + session + ")");
            Action<bool, int> handler = ShowSubscriptionsOffer;
            if (handler != null)
                handler(true, session);
        }

        /// <summary>
        /// The resume still counts the strategies that hold until it, then releases them.
        /// </summary>
        private void OnResume()
        {
            if (this != _instance)
                return;
            if (AutoshowCrossPromoOnResume && EnableCrossPromo && !CrossPromoSuppressed)
                ShowCrossPromo(0f, 0f);
            foreach (CrossPromoSuppressionStrategy strategy in _suppressions)
                strategy.OnAppResume();
        }

        private void Play(bool enabled, string kind, string key, Action<bool> callback)
        {
            if (!enabled || !Online)
            {
                Debug.Log("Ads: no " + kind + (enabled ? " (offline)" : " (disabled)"));
                if (callback != null)
                    callback(false);
                return;
            }
            if (_audioManager != null)
                _audioManager.Mute();
            Debug.Log("Ads: " + kind + " '" + key + "' played to the end");
            if (_audioManager != null)
                _audioManager.UnMute();
            if (callback != null)
                callback(true);
        }
    }

    public abstract class CrossPromoSuppressionStrategy
    {
        public abstract bool Suppresses { get; }

        internal virtual void OnAppResume()
        {
        }
    }

    /// <summary>
    /// Suppresses while SuppressManually is true; Release lets cross promotion show again.
    /// </summary>
    public class ManualCrossPromoSuppressionStrategy : CrossPromoSuppressionStrategy
    {
        public ManualCrossPromoSuppressionStrategy(bool suppress)
        {
            SuppressManually = suppress;
        }

        public bool SuppressManually { get; set; }

        public override bool Suppresses
        {
            get { return SuppressManually; }
        }

        public void Release()
        {
            SuppressManually = false;
        }
    }

    /// <summary>
    /// Suppresses while SuppressUntilAppResume is true; the next app resume clears it.
    /// </summary>
    public class AutoResetCrossPromoSuppressionStrategy : CrossPromoSuppressionStrategy
    {
        public bool SuppressUntilAppResume { get; set; }

        public override bool Suppresses
        {
            get { return SuppressUntilAppResume; }
        }

        internal override void OnAppResume()
        {
            SuppressUntilAppResume = false;
        }
    }
}
