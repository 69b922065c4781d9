/*
 * Drives the boost power-up popup: a rewarded video earns a pending activation, and a claim button
 * turns that into a running boost. Update recomputes every frame which containers and buttons
 * show, from the context's hasBoostPowerup, the remaining boostPowerup timer and
 * activateBoostPowerup.value. Because of this, button visibility set by the handlers holds only
 * until the next frame. isRewardedLoading is set on click and cleared by each ad callback or
 * InitialState, and it keeps the close button hidden while a video is pending.
 */
using BrataRen.MenuSystem;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class BoostPowerupPopup : Menu
{
    public Button closeButton;    
    public Button rewardedButton;
    public Button claimButton;
    
    public GameObject rewardedText;
    public GameObject rewardedLoadingImage;

    public GameObject infoContainer;
    public GameObject infoContainerWithActiveBooster;
    public GameObject buttonInfoContainer;
    public GameObject buttonInfoContainerWithActiveBooster;
    
    public TextMeshProUGUI timeText;
    public TextMeshProUGUI infoText;
    
    /// <summary>
    /// True from a rewarded click until a callback or InitialState clears it. Update reads it to
    /// hide the close button.
    /// </summary>
    private bool isRewardedLoading;


    private void Start()
    {
        closeButton.onClick.AddListener(OnCloseButton);
        rewardedButton.onClick.AddListener(OnRewardedButtonClicked);
        claimButton.onClick.AddListener(OnClaimButtonClicked);
    }

    private void Update()
    {
        GameContext gameContext = Contexts.sharedInstance.game;
        infoContainer.gameObject.SetActive(!gameContext.hasBoostPowerup);
        infoContainerWithActiveBooster.gameObject.SetActive(gameContext.hasBoostPowerup);
        buttonInfoContainer.gameObject.SetActive(!gameContext.hasBoostPowerup);
        buttonInfoContainerWithActiveBooster.gameObject.SetActive(gameContext.hasBoostPowerup);
        if (gameContext.hasBoostPowerup)
        {
            var timespan = TimeSpan.FromSeconds(gameContext.boostPowerup.timer);
            timeText.text = UIUtils.FormatTime(timespan);
        }

        // A positive activateBoostPowerup.value means a boost was earned but not claimed. The
        // claim button replaces the rewarded button, and close stays hidden while the value is
        // above zero.
        rewardedButton.gameObject.SetActive(gameContext.activateBoostPowerup.value <= 0);
        claimButton.gameObject.SetActive(gameContext.activateBoostPowerup.value > 0);
        closeButton.gameObject.SetActive(!isRewardedLoading && gameContext.activateBoostPowerup.value <= 0);
    }

    protected override void OnBeforeAppear()
    {
        // InitialState runs before base.OnBeforeAppear, so the popup appears with no spinner and
        // an enabled rewarded button.
        InitialState();
        base.OnBeforeAppear();        
        AnalyticsUtils.SendRewardedEvent("boost_powerup","visible","1");
    }

    private void OnRewardedButtonClicked()
    {
        var gameContext = Contexts.sharedInstance.game;
        // 3600 * 46 is 165600 seconds. A remaining timer above that blocks another video.
        if (gameContext.hasBoostPowerup && gameContext.boostPowerup.timer > 3600f*46f)
        {
            UIUtils.ShowGenericPopup("Info", "Boost Power-up cannot exceed 48 hours.", "Okay", null, true);
            return;
        }
        
        rewardedLoadingImage.SetActive(true);
        rewardedText.SetActive(false);
        closeButton.gameObject.SetActive(false);
        rewardedButton.interactable = false;
        
        // InitialState is passed as the third callback and is also scheduled at 5.1 s, just past
        // the 5 given as the ad time limit, so two paths restore the idle look.
        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnRewardedShown, OnRewardedFailed, InitialState, 5);
        Util.CallTimeDelayed(5.1f,()=>InitialState());
        AnalyticsUtils.SendRewardedEvent("boost_powerup","click","1");
        
        isRewardedLoading = true;
    }

    void OnClaimButtonClicked()
    {
        var config = ConfigManager.GetConfigEntity("boostPowerup");
        // The duration comes from the powerUpConfig of the "boostPowerup" config entity.
        PlayerUtils.ActivateBoostPowerup(config.powerUpConfig.duration);
        
    }

    void InitialState()
    {
        rewardedLoadingImage.SetActive(false);
        rewardedText.SetActive(true);
        closeButton.gameObject.SetActive(true);
        rewardedButton.interactable = true;
        rewardedButton.gameObject.SetActive(true);
        isRewardedLoading = false;
    }

    void OnRewardedFailed()
    {
        Debug.Log("Failed");
        UIUtils.ShowGenericPopup("Something went wrong","Video failed to load. Try again later.","Okay", null, true);
        InitialState();             
        AnalyticsUtils.SendRewardedEvent("boost_powerup","fail_to_fill","1");
        isRewardedLoading = false;
    }

    void OnRewardedShown()
    {
        rewardedButton.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(true);
        AnalyticsUtils.SendRewardedEvent("boost_powerup","success","1");
        var gameCtx = Contexts.sharedInstance.game;
        // Raising the pending count makes Update swap the rewarded button for the claim button on
        // the next frame.
        gameCtx.activateBoostPowerup.value++;
        var challengeEntity = gameCtx.CreateEntity();
        challengeEntity.AddChallengeCommand("boost_power_up", 1);
        isRewardedLoading = false;
    }

    private void OnCloseButton()
    {
        menuManager.Close<BoostPowerupPopup>();
        AnalyticsUtils.SendRewardedEvent("boost_powerup","close","1");
    }
}
