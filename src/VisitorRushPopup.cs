/*
 * Popup offering a rewarded video that adds visitor rush time. Update shows the idle or
 * active-rush variant of the info and button areas every frame and, during a rush, the time left
 * on its timer. Clicking swaps the reward area for a loading state and asks the ad manager for a
 * video with a 5 s limit; failure and the third callback restore the idle layout through
 * InitialState. Each step also sends an analytics event.
 */
using BrataRen.MenuSystem;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VisitorRushPopup : Menu
{
    public Button closeButton;
    public Button rewardedButton;

    public GameObject rewardedLoadingContainer;
    public GameObject rewardedInfoContainer;
    public GameObject rewardedInfoContainer2;

    public GameObject infoContainer;
    public GameObject infoContainerWithVisitorRush;

    public GameObject buttonInfoContainer;
    public GameObject buttonInfoContainerWithVisitorRush;

    public TextMeshProUGUI timeText;
    public TextMeshProUGUI infoText;

    void Start()
    {
        closeButton.onClick.AddListener(OnCloseButton);
        rewardedButton.onClick.AddListener(OnRewardedButtonClicked);
    }

    void Update()
    {
        // Exactly one of each pair is active, chosen by whether the game context holds a visitor
        // rush component.
        infoContainer.gameObject.SetActive(!Contexts.sharedInstance.game.hasVisitorRush);
        infoContainerWithVisitorRush.gameObject.SetActive(Contexts.sharedInstance.game.hasVisitorRush);

        buttonInfoContainer.gameObject.SetActive(!Contexts.sharedInstance.game.hasVisitorRush);
        buttonInfoContainerWithVisitorRush.gameObject.SetActive(Contexts.sharedInstance.game.hasVisitorRush);

        if (Contexts.sharedInstance.game.hasVisitorRush)
        {
            // The timer is treated as seconds.
            timeText.text = UIUtils.FormatTime(TimeSpan.FromSeconds(Contexts.sharedInstance.game.visitorRush.timer));
        }
    }

    protected override void OnBeforeAppear()
    {
        // Resets the layout each time the popup is about to appear, so a loading state left from
        // an earlier ad is cleared.
        InitialState();
        base.OnBeforeAppear();
        AnalyticsUtils.SendRewardedEvent("visitor_rush", "visible", "1");
    }

    private void OnRewardedButtonClicked()
    {
        GameContext context = Contexts.sharedInstance.game;

        // 82800 s is 23 hours; above that the click is refused before any ad is requested.
        if (context.hasVisitorRush && context.visitorRush.timer > 82800f)
        {
            UIUtils.ShowGenericPopup("Info", "Visitor rush cannot exceed 24 hours.", "Okay");
            return;
        }

        rewardedLoadingContainer.SetActive(true);
        rewardedInfoContainer.SetActive(false);
        rewardedInfoContainer2.SetActive(false);
        closeButton.gameObject.SetActive(false);
        rewardedButton.interactable = false;
        // InitialState is also handed over as the third callback, so that path restores the idle
        // layout too.
        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnRewardedShown, OnRewardedFailed, InitialState, 5f);
        AnalyticsUtils.SendRewardedEvent("visitor_rush", "click", "1");
    }

    void InitialState()
    {
        rewardedLoadingContainer.SetActive(false);
        rewardedInfoContainer.SetActive(true);
        rewardedInfoContainer2.SetActive(true);
        closeButton.gameObject.SetActive(true);
        rewardedButton.interactable = true;
        rewardedButton.gameObject.SetActive(true);
    }

    void OnRewardedFailed()
    {
        Debug.Log("Failed");
        UIUtils.ShowGenericPopup("Something went wrong", "Video failed to load. Try again later.", "Okay");
        InitialState();
        AnalyticsUtils.SendRewardedEvent("visitor_rush", "fail_to_fill", "1");
    }

    void OnRewardedShown()
    {
        // Adds 7200 s, two hours, through PlayerUtils.
        PlayerUtils.AddVisitorRushDuration(7200f);
        closeButton.gameObject.SetActive(true);
        AnalyticsUtils.SendRewardedEvent("visitor_rush", "success", "1");

        // Each new entity carries a challenge command: one counts a visitor rush, the other
        // reports the current global income boost.
        GameEntity rushChallengeEvent = Contexts
                        .sharedInstance
                        .game
                        .CreateEntity();
        rushChallengeEvent.AddChallengeCommand("visitor_rush", 1);

        GameEntity globalEarningBuffChallengeEvent = Contexts
            .sharedInstance
            .game
            .CreateEntity();
        globalEarningBuffChallengeEvent.AddChallengeCommand("reach_income_multiplier", AttractionUtils.GetGlobalIncomeBoostValue());
    }

    void OnCloseButton()
    {
        // Close only acts on menus flagged as popups.
        menuManager.Close<VisitorRushPopup>();
        AnalyticsUtils.SendRewardedEvent("visitor_rush", "close", "1");
    }
}
