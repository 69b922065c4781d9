/*
 * Shows the gold earned while the game was closed and offers a rewarded video that doubles it.
 * UIBind pushes the amount under "offline_gain", and it is stored for the payout. The rewarded
 * button hides the close button and waits on the ad service. Its success handler pays the amount
 * again and animates the shown total up to double, while failure puts the buttons back.
 */
using System;
using System.Collections;

using BrataRen.MenuSystem;

using UnityEngine;
using UnityEngine.UI;

public class OfflineGainPopup : Menu
{
    public Button closeButton;
    public Button rewardedButton;

    public TMPro.TextMeshProUGUI gainText;

    public GameObject rewardedText;
    public GameObject rewardedLoadingImage;

    /// <summary>
    /// Last amount received. OnRewardedShown pays it out again, so it must already be set when the
    /// video completes.
    /// </summary>
    private double offlineGain;

    private void Start()
    {
        closeButton.onClick.AddListener(OnCloseButton);
        rewardedButton.onClick.AddListener(OnRewardedButtonClicked);
        UIBind.Instance.Bind("offline_gain", UpdateInfo);
    }

    private void OnDestroy()
    {
        UIBind.Instance.Unbind("offline_gain", UpdateInfo);
    }

    private void UpdateInfo(object obj)
    {
        if (obj != null)
        {
            // The payload must be a boxed double. Unboxing any other numeric type throws
            // InvalidCastException.
            offlineGain = (double)obj;
            gainText.text = "<sprite=1 > " + CurrencyUtils.Minify(offlineGain);
        }
    }

    protected override void OnBeforeAppear()
    {
        // The buttons are reset first, so a reopened popup does not keep the loading or hidden
        // state from an earlier video. The amount text is cleared until the next "offline_gain"
        // value arrives.
        InitialState();

        base.OnBeforeAppear();

        gainText.text = "<sprite=1 > ";

        AnalyticsUtils.SendRewardedEvent("double_earning", "visible");
    }

    private void OnRewardedButtonClicked()
    {
        rewardedLoadingImage.SetActive(true);
        rewardedText.SetActive(false);
        closeButton.gameObject.SetActive(false);
        rewardedButton.interactable = false;

        // Gets success and failure handlers, InitialState to restore the buttons, and an 8-second
        // limit.
        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnRewardedShown, OnRewardedFailed, InitialState, 8f);

        AnalyticsUtils.SendRewardedEvent("double_earning", "click");
    }

    private void InitialState()
    {
        rewardedLoadingImage.SetActive(false);
        rewardedText.SetActive(true);
        closeButton.gameObject.SetActive(true);
        rewardedButton.interactable = true;
        rewardedButton.gameObject.SetActive(true);
    }

    private void OnRewardedFailed()
    {
        Debug.Log("Failed");
        UIUtils.ShowGenericPopup("Something went wrong", "Video failed to load. Try again later.", "Okay");
        InitialState();

        AnalyticsUtils.SendRewardedEvent("double_earning", "fail_to_fill");
    }

    private void OnRewardedShown()
    {
        // Adds the stored amount once more; the animation below then counts the shown value from
        // the single to the doubled total.
        PlayerUtils.EarnCurrency("gold", offlineGain);

        StartCoroutine(ValueTo(offlineGain, offlineGain * 2, 0.8f, (double newValue) =>
        {
            gainText.text = ("<sprite=1 > " + CurrencyUtils.Minify(newValue));
        }));

        rewardedButton.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(true);

        AnalyticsUtils.SendRewardedEvent("double_earning", "success");
    }

    private void OnCloseButton()
    {
        menuManager.Close<OfflineGainPopup>();

        AnalyticsUtils.SendRewardedEvent("double_earning", "close");
    }

    /// <summary>
    /// Moves the value in 60 equal steps spread over time. For 0.8 seconds, each step waits about
    /// 0.0133 seconds and adds one sixtieth of the difference. WaitForSeconds uses scaled time.
    /// </summary>
    private IEnumerator ValueTo(double from, double to, float time, Action<double> onUpdate)
    {
        var iterations = 60.0f;
        var value = from;
        var interval = (to - from) / iterations;
        var waitTime = time / iterations;

        for (int i = 0; i < iterations; i++)
        {
            yield return new WaitForSeconds(waitTime);
            value += interval;
            onUpdate(value);
        }
    }
}
