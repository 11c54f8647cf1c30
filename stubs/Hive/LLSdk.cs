// Stand-in for the ad SDK's host module (AddLLSdk and its settings) and its privacy manager. The
// terms-and-policy address comes from the setting PRIVACY_POLICY_URL; the phone's notice that the
// player deleted their personal data is raised by the host through DetectPersonalDataDeleting.
using System;
using UnityEngine;

namespace Hive.LLSdk
{
    public class LLSdkExtension
    {
        public object AnalyticsData { get; set; }

        public AdvertisingManagerSettings AdvertisingManagerSettings { get; } = new AdvertisingManagerSettings();
    }

    public static class LLSdkHostExtensions
    {
        public static HiveHostBuilder AddLLSdk(this HiveHostBuilder host, Action<LLSdkExtension> configure)
        {
            return host.AddExtension(() =>
            {
                LLSdkExtension settings = new LLSdkExtension();
                if (configure != null)
                    configure(settings);
                if (settings.AnalyticsData != null)
                    Debug.Log("LLSdk: analytics data from " + settings.AnalyticsData.GetType().Name);
                AdvertisingManager.Start(settings.AdvertisingManagerSettings);
            });
        }
    }

    public class LLPrivacyManager
    {
        private static LLPrivacyManager _instance;

        public static event Action OnPersonalDataDeletingDetect;

        public static LLPrivacyManager Instance
        {
            get { return _instance ?? (_instance = new LLPrivacyManager()); }
        }

        public bool IsPrivacyButtonAvailable
        {
            get { return PolicyUrl != null; }
        }

        /// <summary>
        /// Answers at once: (true, address) with the setting, (false, null) without it.
        /// </summary>
        public void GetTermsAndPolicyURI(Action<bool, string> callback)
        {
            string url = PolicyUrl;
            if (url == null)
                Debug.Log("Privacy: no terms and policy address (PRIVACY_POLICY_URL is not set)");
            if (callback != null)
                callback(url != null, url);
        }

        /// <summary>
        /// The host's way to play the phone reporting that the player's personal data was deleted.
        /// </summary>
        public static void DetectPersonalDataDeleting()
        {
            Debug.Log("Privacy: personal data deletion detected");
            Action handler = OnPersonalDataDeletingDetect;
            if (handler != null)
                handler();
        }

        private static string PolicyUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("PRIVACY_POLICY_URL");
                return string.IsNullOrEmpty(url) ? null : url;
            }
        }
    }
}
