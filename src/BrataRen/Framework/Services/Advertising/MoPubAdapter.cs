/*
 * Drives interstitial, rewarded and banner ads through AdsSdk by placement name, using the given
 * dictionary to map each placement to an ad unit. Prepare calls start an SDK load and mark the
 * placement as loading. The SDK answers through the IAdsSdkListener methods, which map the ad unit
 * back to its placement, move it between the loading and loaded sets and raise the matching
 * AdEvent. Every raised event goes to the registered analytics service and to that event's
 * listeners. Awake hands this adapter to the SDK before Start loads the configured placements, the
 * order ServiceLocator.Boot keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Services.Analytics;

namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// The game's ad adapter over the ads SDK: keeps each placement's load state, prepares and shows
    /// through the SDK, raises AdEvents to the listeners and reports them to analytics.
    /// </summary>
    public class MoPubAdapter : IAdvertising, IAdsSdkListener
    {
        /// <summary>
        /// This is the caller's dictionary itself, not a copy. A placement missing from it fails at
        /// once on prepare or show.
        /// </summary>
        readonly Dictionary<string, string> adUnits;
        readonly string bannerPlacement;
        readonly bool bannerEnabled;
        readonly string[] interstitialPlacements;
        readonly bool testMode;
        readonly Action onInitialized;
        // Placements shown as rewarded videos: those given here and those prepared as such.
        readonly HashSet<string> rewarded = new HashSet<string>();
        /// <summary>
        /// Holds placements whose load was requested and not yet answered, while loaded holds those
        /// ready to show. Both sets are keyed by placement and shared by interstitials and rewarded
        /// videos, so each kind's Loaded and Loading checks give the same answer for a placement.
        /// </summary>
        readonly HashSet<string> loading = new HashSet<string>();
        readonly HashSet<string> loaded = new HashSet<string>();
        /// <summary>
        /// Holds one combined delegate per event. An entry may hold null after its last listener is
        /// removed.
        /// </summary>
        readonly Dictionary<AdEvent, Action<AdEvent, AdEventData>> listeners = new Dictionary<AdEvent, Action<AdEvent, AdEventData>>();
        IAnalytics analytics;
        BannerPosition bannerPosition = BannerPosition.BottomCenter;
        /// <summary>
        /// Only this adapter's ShowBanner and HideBanner set or clear this.
        /// </summary>
        bool bannerShown;

        /// <summary>
        /// ids maps placement to ad unit. The interstitial and rewarded placements given (either
        /// may be null) are loaded at start; any other placement is loaded when prepared.
        /// </summary>
        public MoPubAdapter(Dictionary<string, string> ids, string bannerPlacement, bool bannerEnabled, string[] interstitialPlacements, string[] rewardedPlacements, bool testMode, Action onInitialized)
        {
            adUnits = ids;
            this.bannerPlacement = bannerPlacement;
            this.bannerEnabled = bannerEnabled;
            // A null array becomes empty, so Start's loop needs no check.
            this.interstitialPlacements = interstitialPlacements ?? new string[0];
            if (rewardedPlacements != null)
                rewarded.UnionWith(rewardedPlacements);
            this.testMode = testMode;
            this.onInitialized = onInitialized;
        }

        public void Awake()
        {
            AdsSdk.Initialize(testMode, this);
        }

        public void Start()
        {
            foreach (string placement in interstitialPlacements)
                Load(placement, false);
            // Iterates a copy, so the loop does not enumerate a set that Load writes to.
            foreach (string placement in rewarded.ToArray())
                Load(placement, true);
            // This runs as soon as the loads are requested, not after they finish.
            if (onInitialized != null)
                onInitialized();
        }

        public void Destroy()
        {
        }

        public void RegisterProvider(IAnalytics analytics)
        {
            this.analytics = analytics;
        }

        public void AddListener(AdEvent adEvent, Action<AdEvent, AdEventData> listener)
        {
            Action<AdEvent, AdEventData> current;
            listeners.TryGetValue(adEvent, out current);
            // With no entry, current is null, and null + listener is just listener. Adding the
            // same listener twice makes it run twice.
            listeners[adEvent] = current + listener;
        }

        public void RemoveListener(AdEvent adEvent, Action<AdEvent, AdEventData> listener)
        {
            Action<AdEvent, AdEventData> current;
            if (listeners.TryGetValue(adEvent, out current))
                listeners[adEvent] = current - listener;
        }

        /// <summary>
        /// Can show means only that the placement is loaded; nothing else is checked.
        /// </summary>
        public bool CanShowInterstitial(string placement) { return IsInterstitialLoaded(placement); }
        public bool IsInterstitialLoaded(string placement) { return loaded.Contains(placement); }
        public bool IsInterstitialLoading(string placement) { return loading.Contains(placement); }
        public void PrepareInterstitial(string placement) { Load(placement, false); }
        public void ShowInterstitial(string placement) { Show(placement, false); }

        public bool CanShowRewardedVideo(string placement) { return IsRewardedVideoLoaded(placement); }
        public bool IsRewardedVideoLoaded(string placement) { return loaded.Contains(placement); }
        public bool IsRewardedVideoLoading(string placement) { return loading.Contains(placement); }
        public void PrepareRewardedVideo(string placement) { Load(placement, true); }
        public void ShowRewardedVideo(string placement) { Show(placement, true); }

        public void ShowBanner()
        {
            string adUnit;
            // Returns without raising an event when banners are disabled or the banner placement
            // has no ad unit.
            if (!bannerEnabled || !adUnits.TryGetValue(bannerPlacement, out adUnit))
                return;
            // The position is read here, so SetBannerPosition affects only the next ShowBanner.
            AdsSdk.ShowBanner(adUnit, bannerPosition == BannerPosition.TopCenter);
            bannerShown = true;
            Raise(AdEvent.BANNER_SHOWN, bannerPlacement);
        }

        public void HideBanner()
        {
            AdsSdk.HideBanner();
            bannerShown = false;
        }

        public bool IsBannerShown()
        {
            return bannerShown;
        }

        public void SetBannerPosition(BannerPosition position)
        {
            bannerPosition = position;
        }

        void Load(string placement, bool isRewarded)
        {
            // The placement is marked rewarded before the ad unit check, so even a failed prepare
            // decides which kind of events it raises later. Nothing removes a placement from this
            // set.
            if (isRewarded)
                rewarded.Add(placement);
            string adUnit;
            if (!adUnits.TryGetValue(placement, out adUnit))
            {
                // An unknown placement fails at once and never enters loading.
                Raise(isRewarded ? AdEvent.REWARDED_FAILED : AdEvent.INTERSTITIAL_FAILED, placement);
                return;
            }
            loading.Add(placement);
            AdsSdk.Load(adUnit);
        }

        void Show(string placement, bool isRewarded)
        {
            string adUnit;
            // Shows without checking loaded. State changes only when the SDK reports back.
            if (adUnits.TryGetValue(placement, out adUnit))
                AdsSdk.Show(adUnit, isRewarded);
            else
                Raise(isRewarded ? AdEvent.REWARDED_FAILED : AdEvent.INTERSTITIAL_FAILED, placement);
        }

        string PlacementOf(string adUnit)
        {
            // Reverse lookup by value. If two placements share an ad unit, the first in
            // enumeration order is used, and an ad unit that no placement maps to makes First
            // throw InvalidOperationException.
            return adUnits.First(pair => pair.Value == adUnit).Key;
        }

        void Raise(AdEvent adEvent, string placement, Dictionary<string, object> networkData = null)
        {
            string adUnit;
            // adUnit stays null for an unknown placement, and the event data then carries the
            // placement name instead.
            adUnits.TryGetValue(placement, out adUnit);
            if (analytics != null)
                analytics.TrackEvent("ads", new Dictionary<string, string> { { "type", adEvent.ToString() }, { "placement", placement } });
            Action<AdEvent, AdEventData> listener;
            if (listeners.TryGetValue(adEvent, out listener) && listener != null)
                listener(adEvent, new AdEventData { adUnitInfo = adUnit ?? placement, networkName = "mopub", networkData = networkData });
        }

        #region IAdsSdkListener
        void IAdsSdkListener.OnAdLoaded(string adUnit)
        {
            string placement = PlacementOf(adUnit);
            // A successful load moves the placement from loading to loaded, which makes the
            // matching CanShow true.
            loading.Remove(placement);
            loaded.Add(placement);
            Raise(rewarded.Contains(placement) ? AdEvent.REWARDED_LOADED : AdEvent.INTERSTITIAL_LOADED, placement);
        }

        void IAdsSdkListener.OnAdFailed(string adUnit, string error)
        {
            string placement = PlacementOf(adUnit);
            loading.Remove(placement);
            // A failure clears both sets so the placement can be prepared again. The SDK's error
            // text goes into networkData.
            loaded.Remove(placement);
            Raise(rewarded.Contains(placement) ? AdEvent.REWARDED_FAILED : AdEvent.INTERSTITIAL_FAILED, placement,
                new Dictionary<string, object> { { "error", error } });
        }

        void IAdsSdkListener.OnAdShown(string adUnit)
        {
            string placement = PlacementOf(adUnit);
            // Showing uses the ad up, so CanShow is false until the placement is prepared again.
            loaded.Remove(placement);
            Raise(rewarded.Contains(placement) ? AdEvent.REWARDED_SHOWN : AdEvent.INTERSTITIAL_SHOWN, placement);
        }

        void IAdsSdkListener.OnAdRewarded(string adUnit, string label, int amount)
        {
            // Always raised as a rewarded event, with the reward's label and amount in
            // networkData.
            Raise(AdEvent.REWARDED_REWARD_RECEIVED, PlacementOf(adUnit),
                new Dictionary<string, object> { { "label", label }, { "amount", amount } });
        }

        void IAdsSdkListener.OnAdClosed(string adUnit)
        {
            string placement = PlacementOf(adUnit);
            // Closing changes no state, since loaded was already cleared when the ad was shown.
            Raise(rewarded.Contains(placement) ? AdEvent.REWARDED_CLOSED : AdEvent.INTERSTITIAL_CLOSED, placement);
        }
        #endregion
    }
}
