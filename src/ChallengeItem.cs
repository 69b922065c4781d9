/*
 * Shows one challenge entity and drives its ad-backed actions. SetChallenge stores the entity and
 * renders it through UpdateUI. An active challenge shows its icon, title, progress and reward,
 * while a pending new challenge shows a countdown that Update refreshes every frame. Claiming sets
 * a command flag on the entity. The instant button and the remove button each run a rewarded
 * video; on success they either zero the new-challenge timer or destroy the challenge and spawn a
 * pending one. onRewardedStart and onRewardedEnd bracket each video for listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class ChallengeItem : MonoBehaviour {
    public Image icon;
    public TextMeshProUGUI text;
    public Button claimButton;

    public Button rewardedButton;
    public TextMeshProUGUI rewardText;

    public TextMeshProUGUI progressionText;
    public Image progressionImage;
    public TextMeshProUGUI timerText;
    public Button removeButton;

    public GameObject readyContainer;
    public GameObject timerContainer;
    public GameObject rewardedText;
    public GameObject loadingContainer;

    /// <summary>
    /// Set through SetChallenge. UpdateUI and Update do nothing while it is null, but the button
    /// handlers use it without checking.
    /// </summary>
    private GameEntity challengeEntity;

    public delegate void OnRewardedStarted();
    public event OnRewardedStarted onRewardedStart;

    public delegate void OnRewardedEnd();
    public event OnRewardedEnd onRewardedEnd;


    void Start() {
        claimButton.onClick.AddListener(OnClaimButtonClicked);
        rewardedButton.onClick.AddListener(OnRewardedButtonClicked);
        removeButton.onClick.AddListener(OnRemoveButtonClicked);
        OnInitial();
    }

    public void SetChallenge(GameEntity e) {
        challengeEntity = e;
        UpdateUI();
    }

    /// <summary>
    /// Drops every subscriber of both events, so handlers added earlier no longer run.
    /// </summary>
    public void Reset() {
        onRewardedStart = null;
        onRewardedEnd = null;
    }

    public void UpdateUI() {
        if(challengeEntity == null)
            return;

        if(challengeEntity.hasChallenge) {
            readyContainer.SetActive(true);
            timerContainer.SetActive(false);

            // Most data comes from this challenge's own config. For the id challenge1, the icon
            // comes instead from the config of the ride in challengeEffectedRide.
            var config = ConfigManager.GetConfigEntity(challengeEntity.id.value);
            if(challengeEntity.id.value.Equals("challenge1")) {
                icon.sprite = SpriteLoader.GetSprite(ConfigManager.GetConfigEntity(challengeEntity.challengeEffectedRide.value).info.sprite);
            }
            else {
                icon.sprite = SpriteLoader.GetSprite(config.info.sprite);
            }

            string title = config.info.title;
            // Title placeholders: *y* becomes the affected ride's title when one is set, and *x*
            // becomes the minified required value.
            if(challengeEntity.hasChallengeEffectedRide) {
                title = title.Replace("*y*", ConfigManager.GetConfigEntity(challengeEntity.challengeEffectedRide.value).info.title);
            }
            title = title.Replace("*x*", CurrencyUtils.Minify(challengeEntity.challenge.requiredValue));
            text.text = title;

            progressionText.text = string.Format("{0}/{1}", CurrencyUtils.Minify(challengeEntity.challenge.currentValue), CurrencyUtils.Minify(challengeEntity.challenge.requiredValue));
            // The fill is current over required, so it reaches 1 when current equals required.
            progressionImage.fillAmount = (float)(challengeEntity.challenge.currentValue / challengeEntity.challenge.requiredValue);

            claimButton.interactable = ChallengeUtils.IsChallengeCompleted(challengeEntity);
            rewardText.text = string.Format("Reward: {0}{1}", "<sprite name=\"diamond\">", CurrencyUtils.Minify(challengeEntity.challengeDiamondReward.value));
        }
        else {
            // With neither a challenge nor a newChallenge, the view is left as it was.
            if(challengeEntity.hasNewChallenge) {
                readyContainer.SetActive(false);
                timerContainer.SetActive(true);

                icon.sprite = SpriteLoader.GetSprite("Icons@UI-Icon-Challenge-New.png");
                text.text = "Coming Soon...";
            }
        }
    }

    void Update() {
        if(challengeEntity == null)
            return;

        if(challengeEntity.hasNewChallenge) {
            timerText.text = UIUtils.FormatTime(challengeEntity.newChallenge.timer);
        }
    }

    void OnClaimButtonClicked() {
        challengeEntity.isCompleteChallengeCommand = true;
        FloatingImageManager.Instance.Fly("level", this.claimButton.transform.position);
    }

    void OnRewardedButtonClicked() {
        if(onRewardedStart != null) {
            onRewardedStart.Invoke();
        }

        rewardedText.SetActive(false);
        loadingContainer.SetActive(true);
        rewardedButton.interactable = false;
        // Success zeroes the new-challenge timer. Failure and the third callback both restore the
        // button through OnInitial.
        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnRewardedSuccess, OnRewardedFail, OnInitial, 5.0f);
        AnalyticsUtils.SendRewardedEvent("instant_challenge", "click", "1");
    }
    
    void OnRewardedSuccess() {
        if(onRewardedEnd != null) {
            onRewardedEnd.Invoke();
        }

        challengeEntity.newChallenge.timer = 0.0f;
        rewardedButton.gameObject.SetActive(true);
        AnalyticsUtils.SendRewardedEvent("instant_challenge", "success", "1");
    }

    void OnRewardedFail() {
        OnInitial();
        AnalyticsUtils.SendRewardedEvent("instant_challenge", "fail_to_fill", "1");
    }

    void OnRemoveButtonClicked() {
        if(onRewardedStart != null) {
            onRewardedStart.Invoke();
        }

        removeButton.interactable = false;
        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnRemoveRewardedSuccess, OnRemoveRewardedFail, OnRemoveInitial, 5.0f);
        AnalyticsUtils.SendRewardedEvent("remove_challenge", "click", "1");
    }

    void OnRemoveRewardedSuccess() {
        if(onRewardedEnd != null) {
            onRewardedEnd.Invoke();
        }

        rewardedButton.gameObject.SetActive(true);
        // The current challenge is flagged for destruction, and a separate entity with a Time and
        // a NewChallenge of 0.1 is created in its place. This item does not bind to the new
        // entity.
        challengeEntity.isDestroy = true;

        GameEntity e = Contexts.sharedInstance.game.CreateEntity();
        e.AddTime(0.0f);
        e.AddNewChallenge(0.1f);

        AnalyticsUtils.SendRewardedEvent("remove_challenge", "success", "1");
    }

    void OnRemoveRewardedFail() {
        OnRemoveInitial();
        AnalyticsUtils.SendRewardedEvent("remove_challenge", "fail_to_fill", "1");
    }

    /// <summary>
    /// Ends the rewarded bracket and re-enables the remove button. It is used both on failure and
    /// as the third ad callback.
    /// </summary>
    void OnRemoveInitial() {
        if(onRewardedEnd != null) {
            onRewardedEnd.Invoke();
        }
        removeButton.interactable = true;
    }

    /// <summary>
    /// Also runs from Start, so onRewardedEnd fires once at startup for any listener already
    /// subscribed.
    /// </summary>
    void OnInitial() {
        if(onRewardedEnd != null) {
            onRewardedEnd.Invoke();
        }

        rewardedButton.gameObject.SetActive(true);
        rewardedText.SetActive(true);
        loadingContainer.SetActive(false);
        rewardedButton.interactable = true;
    }
}
