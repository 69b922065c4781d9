// Stand-in for the ads SDK behind the game's MoPubAdapter (src/BrataRen/Framework/Services/Advertising),
// written from the adapter's needs. A requested ad loads at once; a shown interstitial or rewarded ad
// closes on a later frame (a rewarded one reporting its reward first); banners and every ad shown are
// recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Receives the SDK's results, by ad unit id.</summary>
public interface IAdsSdkListener {
    void OnAdLoaded(string adUnitId);
    void OnAdFailed(string adUnitId, string error);
    void OnAdShown(string adUnitId);
    void OnAdRewarded(string adUnitId, string label, int amount);
    void OnAdClosed(string adUnitId);
}

public static class AdsSdk {
    /// <summary>Ad units shown, in order: banners, interstitials and rewarded ads.</summary>
    public static readonly List<string> shown = new List<string>();
    /// <summary>Ad unit of the banner on screen, or null.</summary>
    public static string banner;

    static IAdsSdkListener listener;
    static readonly HashSet<string> loaded = new HashSet<string>();
    static readonly List<Action> later = new List<Action>();
    static Runner runner;

    /// <summary>Starts the SDK afresh: nothing loaded, shown or pending.</summary>
    public static void Initialize(bool isTestMode, IAdsSdkListener sdkListener) {
        listener = sdkListener;
        shown.Clear();
        loaded.Clear();
        later.Clear();
        banner = null;
    }

    public static void Load(string adUnitId) {
        loaded.Add(adUnitId);
        listener.OnAdLoaded(adUnitId);
    }

    public static void Show(string adUnitId, bool rewarded) {
        if (!loaded.Remove(adUnitId)) {
            listener.OnAdFailed(adUnitId, "no ad loaded");
            return;
        }
        shown.Add(adUnitId);
        listener.OnAdShown(adUnitId);
        if (runner == null) runner = new GameObject("~AdsSdk").AddComponent<Runner>();
        later.Add(() => {
            if (rewarded) listener.OnAdRewarded(adUnitId, "reward", 1);
            listener.OnAdClosed(adUnitId);
        });
    }

    public static void ShowBanner(string adUnitId, bool onTop) {
        banner = adUnitId;
        shown.Add(adUnitId);
    }

    public static void HideBanner() {
        banner = null;
    }

    class Runner : MonoBehaviour {
        void Update() {
            Action[] due = later.ToArray();
            later.Clear();
            foreach (Action action in due) action();
        }
    }
}
