using System;
using System.Collections.Generic;
using BrataRen.Framework.Services.Analytics;

namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Ad service: banners, interstitials and rewarded videos by placement name ("BANNER",
    /// "INTERSTITIAL", "REWARDED_VID"). Load and show results reach the listeners as AdEvents.
    /// </summary>
    public interface IAdvertising : IProvider
    {
        /// <summary>
        /// Ad events are reported to this analytics service.
        /// </summary>
        void RegisterProvider(IAnalytics analytics);
        void AddListener(AdEvent adEvent, Action<AdEvent, AdEventData> listener);
        void RemoveListener(AdEvent adEvent, Action<AdEvent, AdEventData> listener);

        bool CanShowInterstitial(string placement);
        bool IsInterstitialLoaded(string placement);
        bool IsInterstitialLoading(string placement);
        void PrepareInterstitial(string placement);
        void ShowInterstitial(string placement);

        bool CanShowRewardedVideo(string placement);
        bool IsRewardedVideoLoaded(string placement);
        bool IsRewardedVideoLoading(string placement);
        void PrepareRewardedVideo(string placement);
        void ShowRewardedVideo(string placement);

        void ShowBanner();
        void HideBanner();
        bool IsBannerShown();
        void SetBannerPosition(BannerPosition position);
    }

    public enum AdEvent
    {
        BANNER_SHOWN,
        INTERSTITIAL_LOADED,
        INTERSTITIAL_FAILED,
        INTERSTITIAL_SHOWN,
        INTERSTITIAL_CLOSED,
        REWARDED_LOADED,
        REWARDED_FAILED,
        REWARDED_SHOWN,
        REWARDED_REWARD_RECEIVED,
        REWARDED_CLOSED,
        /// <summary>
        /// Raised by AdManager itself when a rewarded video did not load in time.
        /// </summary>
        REWARDED_EXPIRED
    }

    public class AdEventData
    {
        public string adUnitInfo;
        public string networkName;
        public Dictionary<string, object> networkData;
    }

    public enum BannerPosition
    {
        TopCenter,
        BottomCenter
    }
}
