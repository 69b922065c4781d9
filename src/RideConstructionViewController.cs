/*
 * Shows a ride under construction: a fill bar and countdown text built from the entity's
 * rideConstruction timer and the slot's configured construction time, plus a rewarded-video
 * button. A click disables the button, shows a loading image and requests a video with a 5 second
 * limit. Success zeroes the timer, failure shows a popup, and both failure and the video-start
 * callback restore the button. An analytics event is sent at each step.
 */
using Entitas;
using Entitas.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RideConstructionViewController : ViewController
{
    public Image fillbar;
    public TextMeshProUGUI timerText;
    public Button rewardedButton;
    public GameObject rewardedButtonText;
    public GameObject rewardedLoadingImage;

    private GameEntity entity => (GameEntity)gameObject.GetEntityLink().entity;

    void Start()
    {
        rewardedButton.onClick.AddListener(OnRewardedButtonClicked);
        AnalyticsUtils.SendRewardedEvent("ride", "visible", "1");
    }

    public override void Show(bool animated)
    {
        base.Show(animated);
        OnVideoStart();
    }

    void OnRewardedButtonClicked() {

        rewardedButton.interactable = false;
        rewardedButtonText.SetActive(false);
        rewardedLoadingImage.SetActive(true);

        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnSuccess, OnFail, OnVideoStart, 5f);
        AnalyticsUtils.SendRewardedEvent("ride", "click", "1");
    }

    void OnSuccess() {
        AnalyticsUtils.SendRewardedEvent("ride", "success", "1");
        entity.rideConstruction.timer = 0;
    }

    void OnFail() {
        UIUtils.ShowGenericPopup("Something went wrong", "Video failed to load. Try again later.", "Okay");
        OnVideoStart();
        AnalyticsUtils.SendRewardedEvent("ride", "fail_to_fill", "1");
    }

    void OnVideoStart() {
        rewardedButton.interactable = true;
        rewardedButtonText.SetActive(true);
        rewardedLoadingImage.SetActive(false);
    }

    public override void UpdateVisual()
    {
        base.UpdateVisual();

        SetTimer();
    }

    void SetTimer()
    {
        var config = ConfigManager.GetConfigEntity(entity.rideConstruction.slotId);
        // For example, 30 seconds left of a 120 second build fills the bar to 0.75.
        fillbar.fillAmount = 1f - (entity.rideConstruction.timer / config.rideConstructionCfg.time);
        timerText.text = UIUtils.FormatTime(entity.rideConstruction.timer);
    }
}
