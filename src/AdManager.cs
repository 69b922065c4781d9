/*
 * Manages one interstitial placement ("INTERSTITIAL"), one rewarded placement ("REWARDED_VID") and
 * a banner, all through GameServices.Advertising. Initialize registers the rewarded-event
 * handlers, reads the interstitial config and starts a coroutine that asks every 60 seconds for
 * any ad that is neither loaded nor loading. The Show methods fall back to requesting a load when
 * an ad cannot be shown. A rewarded callback is stored when the ad is shown and is run once when
 * the reward event arrives. The timed rewarded request adds temporary handlers to failedCallback
 * and loadedCallback and starts a timer, and whichever of the three fires first removes them all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BrataRen.Framework.Services.Advertising;
using UnityEngine;
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.Services;

public class AdManager : IProvider{
	/// <summary>
	/// Set by ShowRewardedVideo and cleared after it runs in HandleOnRewardedReceived, so one
	/// reward runs it at most once; a second ShowRewardedVideo before the reward replaces the
	/// pending callback.
	/// </summary>
	Action showCallback;
	/// <summary>
	/// Reference point for the cooldown in ShowInterstitialWithRules; updated only there, not by
	/// ShowInterstitial.
	/// </summary>
	DateTime previousIntersitialShowTime;
	int challengeInterstitialCounter;
	ConfigEntity cfgEntity;

    /// <summary>
    /// Multicast delegates raised by the rewarded failed and loaded handlers; in this class only
    /// ShowRewardedVideoWithTimeLimit adds to them.
    /// </summary>
    Action<AdEvent, AdEventData> failedCallback;
    Action<AdEvent, AdEventData> loadedCallback;


	public void Awake()
	{

	}

	public void Start()
	{

	}

	/// <summary>
	/// Must run before ShowInterstitialWithRules, which reads cfgEntity, and before Destroy, which
	/// removes the listeners added here.
	/// </summary>
	public void Initialize(){
		GameServices.Advertising.AddListener(AdEvent.REWARDED_LOADED, HandleOnVideoLoaded);
		GameServices.Advertising.AddListener(AdEvent.REWARDED_REWARD_RECEIVED, HandleOnRewardedReceived);
        GameServices.Advertising.AddListener(AdEvent.REWARDED_FAILED, HandleOnRewardedFailed);
        cfgEntity = ConfigManager.GetConfigEntity("interstitialCfg");
		// With showOnFirstStoreClick true the start time is DateTime.MinValue, so the elapsed
		// seconds are huge and the first rule check passes; otherwise the cooldown counts from
		// startup.
		if (cfgEntity.interstitialConfig.showOnFirstStoreClick) {
			previousIntersitialShowTime = DateTime.MinValue;
		} 
		else 
		{
			previousIntersitialShowTime = DateTime.Now;
		}
		SceneAttachment.AttachCoroutine(loadAdsCoroutine(60f));

	}

	IEnumerator loadAdsCoroutine(float waitTime)
	{
		// No exit condition; each pass is cheap because the Prepare methods skip ads that are
		// already loaded or loading.
		while (true)
		{
			PrepareInterstitial();
			PrepareRewardedVideo();

			yield return new WaitForSeconds(waitTime);
		}
	}

	/// <summary>
	/// Subscribed only by ShowBanner, so the banner is hidden when a store update reports that
	/// remove-ads is owned.
	/// </summary>
	private void Handle_OnStoreUpdate(object sender, EventArgs e)
	{
		if (GameServices.GetService<StoreManager>().hasRemoveAds == true)
		{
			HideBanner();
		}
	}

	public void Destroy(){
		GameServices.Advertising.RemoveListener(AdEvent.REWARDED_LOADED, HandleOnVideoLoaded);
		GameServices.Advertising.RemoveListener(AdEvent.REWARDED_REWARD_RECEIVED, HandleOnRewardedReceived);
        GameServices.Advertising.RemoveListener(AdEvent.REWARDED_FAILED, HandleOnRewardedFailed);
		GameServices.GetService<StoreManager>().OnStoreUpdate -= Handle_OnStoreUpdate;
	}

	/// <summary>
	/// Owning remove-ads blocks interstitials before the network is queried; rewarded videos are
	/// not gated this way.
	/// </summary>
	public bool CanShowInterstitial(){
		if (GameServices.GetService<StoreManager>().hasRemoveAds == true)
		{
			return false;
		}
		return GameServices.Advertising.CanShowInterstitial("INTERSTITIAL");
	}

	public bool CanShowRewardedVideo(){
		return GameServices.Advertising.CanShowRewardedVideo("REWARDED_VID");
	}

	public void PrepareInterstitial()
	{
		if (GameServices.GetService<StoreManager>().hasRemoveAds == true)
		{
			return;
		}
		// Both checks keep a second load request from starting while one is loaded or in progress.
		if (!GameServices.Advertising.IsInterstitialLoaded("INTERSTITIAL") && !GameServices.Advertising.IsInterstitialLoading("INTERSTITIAL"))
		{
			GameServices.Advertising.PrepareInterstitial("INTERSTITIAL");
		}
	}

	public void PrepareRewardedVideo()
	{
		if (!GameServices.Advertising.IsRewardedVideoLoaded("REWARDED_VID") && !GameServices.Advertising.IsRewardedVideoLoading("REWARDED_VID"))
		{
			GameServices.Advertising.PrepareRewardedVideo("REWARDED_VID");
		}
	}

	/// <summary>
	/// Shows right away without the enabled flag or cooldown of ShowInterstitialWithRules; when
	/// nothing can be shown it only starts a load and shows nothing later.
	/// </summary>
	public void ShowInterstitial(){
		if (CanShowInterstitial())
		{
            if (SessionUtils.data != null)
            {
                SessionUtils.data.endGameType = "interstitial";
            }
            GameServices.Advertising.ShowInterstitial("INTERSTITIAL");
		}
		else
		{
			PrepareInterstitial();
		}
	}

	/// <summary>
	/// If no ad is ready the callback is dropped, not stored, and the caller is not told; only a
	/// load is requested.
	/// </summary>
	public void ShowRewardedVideo(System.Action callback = null)
	{
		if (CanShowRewardedVideo())
		{
            if (SessionUtils.data != null)
            {
                SessionUtils.data.endGameType = "rewarded";
            }
            showCallback = callback;
            GameServices.Advertising.ShowRewardedVideo("REWARDED_VID");
		}
		else
		{
			PrepareRewardedVideo();
		}
	}

	public void ShowBanner()
	{
		if (GameServices.GetService<StoreManager>().hasRemoveAds == true)
		{
			return;
		}
		SetBannerPosition(BannerPosition.TopCenter);
		GameServices.Advertising.ShowBanner();
		// Subscribing here hides the banner once remove-ads is bought. The handler is removed first
		// so repeated ShowBanner calls keep one subscription.
		GameServices.GetService<StoreManager>().OnStoreUpdate -= Handle_OnStoreUpdate;
		GameServices.GetService<StoreManager>().OnStoreUpdate += Handle_OnStoreUpdate;
	}

	public void HideBanner()
	{       
		GameServices.Advertising.HideBanner();
	}

	public bool IsBannerShown()
	{
		return GameServices.Advertising.IsBannerShown();
	}

	public void SetBannerPosition(BannerPosition bannerPosition)
	{
		GameServices.Advertising.SetBannerPosition(bannerPosition);
	}

    /// <summary>
    /// Forwards the failure to every subscriber of failedCallback with null event data.
    /// </summary>
    private void HandleOnRewardedFailed(AdEvent arg1, AdEventData arg2)
    {
        Debug.Log(">>>>>> Rewarded failed");
        if(failedCallback != null)
        {
            failedCallback(AdEvent.REWARDED_LOADED, null);
        }
    }

    /// <summary>
    /// The timed rewarded request waits on this path to learn that a video finished loading.
    /// </summary>
    private void HandleOnVideoLoaded(AdEvent arg1, AdEventData arg2)
	{
        if (loadedCallback != null)
        {
            loadedCallback(AdEvent.REWARDED_LOADED, null);
        }
    }

    /// <summary>
    /// Three gates: config enabled, an interstitial can be shown, and more than timeLimit seconds
    /// since the last rule-based show. Example: timeLimit 90 and the last show 60 s ago gives 60
    /// &gt; 90 false, so nothing is shown and the time is kept; at 91 s it shows and resets the
    /// time.
    /// </summary>
    public void ShowInterstitialWithRules(){
		if (!cfgEntity.interstitialConfig.enabled)
		{
			return;
		}
		if (CanShowInterstitial())
		{

			Dbg.Log("Normal interstitial time: " + (DateTime.Now - previousIntersitialShowTime).TotalSeconds, Colors.fuchsia);
			if ((DateTime.Now - previousIntersitialShowTime).TotalSeconds > cfgEntity.interstitialConfig.timeLimit)
			{
				Dbg.Log("Show normal interstitial", Colors.fuchsia);
                try {
                    if (SessionUtils.data != null)
                    {
                        SessionUtils.data.endGameType = "interstitial";
                    }
                    GameServices.Advertising.ShowInterstitial("INTERSTITIAL");
				} catch (Exception ex) {
					Debug.LogError("INTERSTITIAL ERROR: " + ex);
				}
				// Set even when the show threw, so a failed attempt still starts a new cooldown.
				previousIntersitialShowTime = DateTime.Now;
			}
		}
		else
		{
			PrepareInterstitial();
		}
	}

	private void HandleOnRewardedReceived(AdEvent arg1, AdEventData arg2)
	{
		if (showCallback != null)
		{
			showCallback();
			showCallback = null;
		}
	}

	/// <summary>
	/// Builds "adUnitInfo; networkName" plus a newline, then appends each networkData pair as "key:
	/// value" with no separator between pairs.
	/// </summary>
	private string FormatAdEventData(AdEventData adEventData)
	{
		string data = adEventData.adUnitInfo + "; " + adEventData.networkName + "\n";
		if (adEventData.networkData != null)
		{
			foreach (KeyValuePair<string, object> pair in adEventData.networkData)
			{
				data += pair.Key + ": " + pair.Value;
			}
		}

		return data;
	}

    /// <summary>
    /// If a video is ready, onVideoStart runs and it is shown at once. Otherwise it waits up to
    /// timeLimit seconds for a load. Example with timeLimit 5: a load at 2 s clears the handlers
    /// and timer, then calls onVideoStart and shows; no load or failure within 5 s runs onFail.
    /// </summary>
    public void ShowRewardedVideoWithTimeLimit(Action onSuccess, Action onFail, Action onVideoStart, float timeLimit)
    {
        if (CanShowRewardedVideo())
        {
            if(onVideoStart != null)
                onVideoStart();
            ShowRewardedVideo(onSuccess);
        } else
        {
            // All three exits call TimedRewarded_ClearListeners first, so only the first of load,
            // failure or timeout takes effect. A request still waiting loses its handlers and timer.
            TimedRewarded_ClearListeners();
            onFailedAction = (e, data) =>
            {
                TimedRewarded_ClearListeners();
                if (onFail != null)
                {
                    onFail();
                }
            };
            onLoadedAction = (e, data) =>
            {
                TimedRewarded_ClearListeners();
                if (onVideoStart != null)
                    onVideoStart();
                // ShowRewardedVideo checks CanShowRewardedVideo again; if that is false here it
                // only requests a load, and neither onFail nor onSuccess is called.
                ShowRewardedVideo(onSuccess);
            };

            // The timer reads the onFailedAction field when it fires; clearing also stops the
            // timer, so it fires only while this request is still pending.
            timerCoroutine = SceneAttachment.AttachCoroutine(RewardedTimer(timeLimit, () =>
            {
                onFailedAction(AdEvent.REWARDED_EXPIRED, null);
            }));

            if(onFailedAction != null)
                failedCallback += onFailedAction;
            if(onLoadedAction != null)
                loadedCallback += onLoadedAction;
            // Called after the handlers are attached, so a load or failure from this request
            // reaches them.
            PrepareRewardedVideo();
        }
    }

    /// <summary>
    /// State of the one pending timed rewarded request; a new request replaces it.
    /// </summary>
    Action<AdEvent, AdEventData> onFailedAction;
    Action<AdEvent, AdEventData> onLoadedAction;
    Coroutine timerCoroutine;
    /// <summary>
    /// Detaches both handlers, nulls them and stops the timer; when nothing is pending it does
    /// nothing.
    /// </summary>
    private void TimedRewarded_ClearListeners()
    {
        if(onFailedAction != null)
        {
            failedCallback -= onFailedAction;
            onFailedAction = null;
        }
        if(onLoadedAction != null)
        { 
            loadedCallback -= onLoadedAction;
            onLoadedAction = null;
        }
        if(timerCoroutine != null)
        {
            SceneAttachment.KillCoroutine(timerCoroutine);
            timerCoroutine = null;
        }
       
    }

    /// <summary>
    /// Waits time seconds, then runs onExpired once.
    /// </summary>
    private IEnumerator RewardedTimer(float time, Action onExpired)
    {
        yield return new WaitForSeconds(time);
        if(onExpired != null)
            onExpired();
    }
}
