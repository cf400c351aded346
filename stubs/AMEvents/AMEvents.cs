// Stand-in for the AMEvents ads and privacy SDK: shows nothing, reports ready/impression/success/closed as an SDK would.
using System;
using UnityEngine;

namespace AMEvents
{
    public static class AMEvents
    {
        public static bool isInit => true;

        public static void isInitPlugin(Action onInit) => onInit?.Invoke();
    }

    public static class Ad
    {
        public static event Action CrossClicked;
        public static bool CrossEnabled { get; private set; } = true;

        public static void EnableCross(bool enable) => CrossEnabled = enable;

        public static class Interstitial
        {
            public static event Action Ready, Impression, Closed, Unknown;

            public static bool IsReady() => true;
            public static bool IsCommercialReady() => true;

            public static void Show()
            {
                Impression?.Invoke();
                Closed?.Invoke();
                Ready?.Invoke();
            }
        }

        public static class RewardedVideo
        {
            public static event Action Ready, Impression, Closed, Unknown;
            public static event Action<int> Success;

            public static bool IsReady() => true;

            /// <summary>
            /// Nothing plays in this stub: Success fires with 1 and the other events fire at once,
            /// before Show returns, while a real rewarded ad reports them only as the video plays
            /// and is closed.
            /// </summary>
            public static void Show()
            {
                Impression?.Invoke();
                Success?.Invoke(1);
                Closed?.Invoke();
                Ready?.Invoke();
            }
        }

        public static class Banner
        {
            const string DisabledKey = "AMEvents.Banner.Disabled";
            public static bool Visible { get; private set; } = true;

            public static void SetBannerVisible(bool visible) => Visible = visible;
            public static void DisableAd() { PlayerPrefs.SetInt(DisabledKey, 1); Visible = false; }
            public static bool IsAdDisabled() => PlayerPrefs.GetInt(DisabledKey, 0) == 1;
            public static int GetBannerWidth() => 320;
            public static int GetBannerHeight() => 50;
        }
    }

    public static class Policy
    {
        public static string GetPrivacyUrl() => "about:blank";
        public static void StartGDPR() { }
        public static void ShowPolicyContent() { }
        public static void ShowRegisterPolicyContent() { }
    }
}
