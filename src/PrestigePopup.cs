/*
 * Prestige popup that shows current worth, the diamonds and gold boost a prestige would grant, and
 * either the prestige button or what is blocking it. UpdateTexts picks the layout from the player
 * entity's prestige state and reruns whenever the gold binding fires, while Update keeps the
 * countdown text live. When prestige is unavailable, a rewarded video can unlock it: the click
 * handler locks the rewarded and close buttons, and the callbacks restore them, with success also
 * setting isAvailable. Pressing prestige shows an interstitial under the ad rules, presents the
 * perk picker and closes this popup.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.MenuSystem;
using TMPro;

public class PrestigePopup : Menu
{
	public Button closeButton;
	public Button prestigeButton;
	public TextMeshProUGUI currentWorthText;
	public TextMeshProUGUI diamondText;
	public TextMeshProUGUI goldBoostText;
	public TextMeshProUGUI timer;
	public GameObject timerContainer;
	public TextMeshProUGUI requirement;
	public GameObject requirementContainer;
	public GameObject availableContainer;
	public Button rewardedButton;
	public GameObject rewardedText;
	public GameObject rewardedLoading;

	private void Start()
	{
		closeButton.onClick.AddListener(OnClickCloseButton);
		prestigeButton.onClick.AddListener(OnClickPrestigeButton);
		rewardedButton.onClick.AddListener(OnRewardedButtonClicked);
		// Gold changes can move the worth and reward figures, so the texts follow the
		// currency.gold binding until OnDestroy unbinds it.
		UIBind.Instance.Bind("currency.gold", UpdateTexts);
	}

	protected override void InitBeforeEnable()
	{
		base.InitBeforeEnable();
	}

	protected override void OnBeforeAppear()
	{
		base.OnBeforeAppear();
		// The bound callback ignores its argument, so null is passed for a direct refresh.
		UpdateTexts(null);
		requirement.text = "<sprite name=\"gold\">" + CurrencyUtils.Minify(PrestigeUtils.GetPrestigeRequirement());
		RewardedInitial();
		GameEntity playerEntity = Contexts.sharedInstance.game.playerEntity;
		if (!playerEntity.prestige.isAvailable)
		{
			// The analytics tag names the blocker: a running timer means prestige is waiting on
			// time, otherwise it is waiting on net worth.
			AnalyticsUtils.SendRewardedEvent(playerEntity.prestige.timer > 0f ? "prestige_time" : "prestige_net_worth", "visible", "1");
		}
	}

	private void Update()
	{
		GameEntity playerEntity = Contexts.sharedInstance.game.playerEntity;
		// The text is written only while the timer is positive; after that, the last value written
		// stays.
		if (playerEntity.prestige.timer > 0f)
		{
			timer.text = UIUtils.FormatTime(playerEntity.prestige.timer);
		}
	}

	private void UpdateTexts(object obj)
	{
		currentWorthText.text = string.Format("Current Worth: {0}", CurrencyUtils.Minify(Contexts.sharedInstance.game.playerEntity.prestige.goldAmount));
		diamondText.text = string.Format("{0}\ndiamonds", CurrencyUtils.Minify(PrestigeUtils.GetDiamondAmount()));
		goldBoostText.text = string.Format("{0}%\ngold boost", CurrencyUtils.Minify(PrestigeUtils.GetGoldBoostAmount()));
		GameEntity playerEntity = Contexts.sharedInstance.game.playerEntity;
		// When prestige is available, only the prestige layout shows. Otherwise the rewarded
		// button shows, together with the timer or the gold requirement depending on whether the
		// timer is still running.
		if (playerEntity.prestige.isAvailable)
		{
			prestigeButton.interactable = true;
			rewardedButton.gameObject.SetActive(false);
			timerContainer.SetActive(false);
			requirementContainer.SetActive(false);
			availableContainer.SetActive(true);
			return;
		}
		rewardedButton.gameObject.SetActive(true);
		prestigeButton.interactable = false;
		availableContainer.SetActive(false);
		if (playerEntity.prestige.timer > 0f)
		{
			timerContainer.SetActive(true);
			requirementContainer.SetActive(false);
		}
		else
		{
			timerContainer.SetActive(false);
			requirementContainer.SetActive(true);
		}
	}

	private void OnDestroy()
	{
		closeButton.onClick.RemoveAllListeners();
		UIBind.Instance.Unbind("currency.gold", UpdateTexts);
	}

	private void OnRewardedButtonClicked()
	{
		rewardedButton.interactable = false;
		rewardedLoading.SetActive(true);
		rewardedText.SetActive(false);
		closeButton.gameObject.SetActive(false);
		// RewardedInitial is passed as the third callback together with a 5-second limit; it
		// resets the loading state and the close button when that path is taken.
		GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnRewardedSuccess, OnRewardedFail, RewardedInitial, 5f);
		GameEntity playerEntity = Contexts.sharedInstance.game.playerEntity;
		AnalyticsUtils.SendRewardedEvent(playerEntity.prestige.timer > 0f ? "prestige_time" : "prestige_net_worth", "click", "1");
	}

	private void OnRewardedSuccess()
	{
		// Success unlocks prestige directly on the player entity, and the redraw then switches to
		// the prestige layout.
		Contexts.sharedInstance.game.playerEntity.prestige.isAvailable = true;
		UpdateTexts(null);
		GameEntity playerEntity = Contexts.sharedInstance.game.playerEntity;
		AnalyticsUtils.SendRewardedEvent(playerEntity.prestige.timer > 0f ? "prestige_time" : "prestige_net_worth", "success", "1");
		closeButton.gameObject.SetActive(true);
	}

	private void OnRewardedFail()
	{
		RewardedInitial();
		GameEntity playerEntity = Contexts.sharedInstance.game.playerEntity;
		AnalyticsUtils.SendRewardedEvent(playerEntity.prestige.timer > 0f ? "prestige_time" : "prestige_net_worth", "fail_to_fill", "1");
		closeButton.gameObject.SetActive(true);
	}

	private void RewardedInitial()
	{
		rewardedLoading.SetActive(false);
		rewardedText.SetActive(true);
		rewardedButton.interactable = true;
		closeButton.gameObject.SetActive(true);
	}

	private void OnClickCloseButton()
	{
		menuManager.Close<PrestigePopup>();
		AnalyticsUtils.SendUIEvent("close", GetType().Name);
		AnalyticsUtils.SendPrestigeEvent("close", PrestigeUtils.GetDiamondAmount().ToString(), PrestigeUtils.GetGoldBoostAmount().ToString());
	}

	private void OnClickPrestigeButton()
	{
		GameServices.AdManager.ShowInterstitialWithRules();
		AnalyticsUtils.SendUIEvent("prestige", GetType().Name);
		menuManager.Present<PickPerkPopup>(false);
		menuManager.Close<PrestigePopup>();
	}
}
