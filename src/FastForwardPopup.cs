/*
 * Popup that offers a fast forward in exchange for a rewarded video. Update rebuilds the visible
 * state every frame from the game context: the info panel, the sprite, the countdown, and whether
 * the rewarded or claim button shows, based on activateFastForward. A successful video increments
 * activateFastForward, which swaps in the claim button. Claiming closes this popup, opens
 * FastForwardAnimationPopup and activates the fast forward. isRewardedLoading keeps the close
 * button hidden while a video is pending.
 */
using System;
using BrataRen.MenuSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FastForwardPopup : Menu {
    public Button closeButton;
    public Button rewardedButton;
    public Button claimButton;
    public Image FastFoorwardImage;
    public GameObject rewardedLoadingContainer;
    public GameObject infoContainer;
    public GameObject infoContainerWithFastForward;
    /// <summary>
    /// Index 0 shows while no fast forward runs and index 1 while one runs, so at least two sprites
    /// are needed.
    /// </summary>
    public Sprite[] fastForwardSprites;
    public TextMeshProUGUI rewardedText;
    public TextMeshProUGUI durationText;
    public TextMeshProUGUI countdownText;
    private bool isRewardedLoading = false;

    void Start() {
        closeButton.onClick.AddListener(OnCloseButton);
        rewardedButton.onClick.AddListener(OnRewardedButtonClicked);
        claimButton.onClick.AddListener(OnClaimButtonClicked);
    }

    void Update() {
        GameContext context = Contexts.sharedInstance.game;

        infoContainer.gameObject.SetActive(!context.hasFastForward);
        infoContainerWithFastForward.gameObject.SetActive(context.hasFastForward);

        rewardedButton.interactable = !rewardedLoadingContainer.activeInHierarchy && !context.hasFastForward;
        FastFoorwardImage.sprite = fastForwardSprites[context.hasFastForward ? 1 : 0];

        if(Contexts.sharedInstance.game.hasFastForward) {
            countdownText.text = UIUtils.FormatTime(TimeSpan.FromSeconds(Contexts.sharedInstance.game.fastForward.cooldown));
        }

        // A positive activateFastForward means a reward is waiting to be claimed, so the claim
        // button replaces the rewarded one and close stays hidden.
        rewardedButton.gameObject.SetActive(context.activateFastForward.value <= 0);
        claimButton.gameObject.SetActive(context.activateFastForward.value > 0);

        closeButton.gameObject.SetActive(!isRewardedLoading && !(context.activateFastForward.value > 0));
    }

    /// <summary>
    /// Buttons and the loading flag are reset before the base hook runs.
    /// </summary>
    protected override void OnBeforeAppear() {
        InitialState();
        base.OnBeforeAppear();

        if(!Contexts.sharedInstance.game.hasFastForward)
            AnalyticsUtils.SendRewardedEvent("fast_forward", "visible", "1");

        ConfigEntity config = ConfigManager.GetConfigEntity("fastForward");
        // The duration is divided by 60 and truncated: 900 shows "by 15 minutes?" and 150 shows
        // "by 2 minutes?".
        durationText.text = "by " + ((int)(config.powerUpConfig.duration / 60)) + " minutes?";
    }

    void OnRewardedButtonClicked() {
        rewardedLoadingContainer.SetActive(true);
        rewardedText.gameObject.SetActive(false);

        closeButton.gameObject.SetActive(false);
        rewardedButton.interactable = false;
        // InitialState is the third callback, so that outcome returns the popup to idle without a
        // reward.
        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnRewardedShown, OnRewardedFailed, InitialState, 5.0f);
        AnalyticsUtils.SendRewardedEvent("fast_forward", "click", "1");
        isRewardedLoading = true;
    }

    void OnClaimButtonClicked() {
        menuManager.Close<FastForwardPopup>();
        menuManager.Present<FastForwardAnimationPopup>(false);

        PlayerUtils.ActivateFastForward();
    }

    void InitialState() {
        rewardedLoadingContainer.SetActive(false);
        rewardedText.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
        rewardedButton.interactable = true;
        rewardedButton.gameObject.SetActive(true);
        isRewardedLoading = false;
    }

    void OnRewardedFailed() {
        Debug.Log("Failed");
        UIUtils.ShowGenericPopup("Something went wrong", "Video failed to load. Try again later.", "Okay", null, true);

        InitialState();
        AnalyticsUtils.SendRewardedEvent("fast_forward", "fail_to_fill", "1");
        isRewardedLoading = false;
    }

    void OnRewardedShown() {
        Contexts.sharedInstance.game.activateFastForward.value += 1;
        closeButton.gameObject.SetActive(true);
        AnalyticsUtils.SendRewardedEvent("fast_forward", "success", "1");
        isRewardedLoading = false;
    }

    void OnCloseButton() {
        menuManager.Close<FastForwardPopup>();
        AnalyticsUtils.SendRewardedEvent("fast_forward", "close", "1");
    }
}
