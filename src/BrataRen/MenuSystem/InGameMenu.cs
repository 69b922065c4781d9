/*
 * Drives the in-game HUD. Start wires each button to a popup presented through menuManager and
 * subscribes handlers to UIBind keys, so currency, XP, booster-pack, level-up and challenge
 * updates arrive as pushed values that refresh texts and play animator or tween effects. Update
 * polls the shared game context every frame to show the visitor-rush and boost-powerup timers,
 * swap the boost and fast-forward sprites, spin decorative images and show or hide the tutorial
 * hand and prestige button. The timer field links both paths: Update counts unscaled time toward a
 * tutorial-dependent delay before showing the hand, and a boost tap resets it.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MenuSystem
{
    public class InGameMenu : Menu
    {
        public RectTransform TopContainer;
        public GameObject PrestigeButtonContainer;
        public Animator GlobalUpgradeAnimator;

        public Button BoostButton;
        public Button PrestigeButton;
        public Button UpgradeButton;
        public Button SettingsButton;
        public Button VisitorRushButton;
        public Button BoostPowerupButton;
        public Button FastForwardButton;
        public GameObject BoosterPackContainer;
        public Button BoosterPackButton;
        public GameObject BoosterPackBg;
        public ParticleSystem levelPulseParticle;

        public TMPro.TextMeshProUGUI GoldText;
        public TMPro.TextMeshProUGUI GoldInfoText;
        public TMPro.TextMeshProUGUI DiamondText;
        public TMPro.TextMeshProUGUI visitorRushText;
        public TMPro.TextMeshProUGUI boostPowerupTimeText;
        public TMPro.TextMeshProUGUI IncomePercentage;
        public TMPro.TextMeshProUGUI PeriodPercentage;

        public GameObject GoldImage;
        public GameObject DiamondImage;
        public GameObject DiamondImageLevel;

        public GameObject boostTutorialHand;

        public GameObject BoostPowerupDeactiveContainer;
        public GameObject BoostPowerupActiveContainer;

        public GameObject VisitorRushImage;

        public GameObject FastForwardImage;
        public GameObject FastForwardContainer;

        public TMPro.TextMeshProUGUI LevelText;
        public Image LevelBar;
        public GameObject LevelImage;

        public Sprite[] BoostSprites;

        public Sprite[] FastForwardSprites;

        public GameObject levelUpParticle;

        public Animator ChallengeIconAnimator;
        public Button ChallengeButton;
        public Button ShopButton;

        /// <summary>
        /// Seconds of unscaled time since Start or the last boost tap. Update compares it with
        /// GetBoostTutorialTime to decide when the tutorial hand may appear.
        /// </summary>
        private float timer;
        private GameContext gameContext;
        /// <summary>
        /// Holds whether prestige was available at the previous gold update. The "available"
        /// analytics event is sent only on the change from unavailable to available, not on every
        /// later update while it stays available.
        /// </summary>
        private bool canDoPrestige = false;
        /// <summary>
        /// Cached state of the "money_to_buy_global" tutorial event. UpdateInfo reads it to gate
        /// the fast-forward container.
        /// </summary>
        private bool isTutorialDone = false;

        private void Start()
        {
            // Cached because Update reads the game context on every frame.
            gameContext = Contexts.sharedInstance.game;

            BoostButton.onClick.AddListener(OnBoostButtonClicked);
            PrestigeButton.onClick.AddListener(OnPrestigeButtonClicked);
            UpgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
            SettingsButton.onClick.AddListener(OnSettingsButtonClicked);
            VisitorRushButton.onClick.AddListener(OnVisitorRushButtonClicked);
            BoostPowerupButton.onClick.AddListener(OnBoostPowerupButtonClicked);
            FastForwardButton.onClick.AddListener(OnFastForwardButtonClicked);
            BoosterPackButton.onClick.AddListener(OnBoosterPackButtonClicked);
            ChallengeButton.onClick.AddListener(OnChallengeButtonClicked);
            ShopButton.onClick.AddListener(OnShopButtonClicked);
            // Every binding below is removed in OnDestroy.
            UIBind.Instance.Bind("currency.gold", UpdateGold);
            UIBind.Instance.Bind("currency.diamond", UpdateDiamond);
            UIBind.Instance.Bind("currency.per_info", UpdateInfo);
            UIBind.Instance.Bind("update_xp", UpdateXP);

            UIBind.Instance.Bind("booster_pack_state", OnBoosterPackStateChanged);
            UIBind.Instance.Bind("level_up", OnLevelUp);
            UIBind.Instance.Bind("challenge_progression", OnChallengeProgression);
            UIBind.Instance.Bind("gold_pulse", GoldPulse);
            UIBind.Instance.Bind("level_pulse", LevelPulse);

            // Pulses the hand between its scale and 1.2, taking 0.25 seconds each way, and loops
            // without end (-1). Update only shows or hides it.
            LeanTween.scale(boostTutorialHand, Vector3.one * 1.2f, 0.25f).setLoopPingPong(-1);
            // Kept inactive until OnLevelUp switches it on for the effect.
            levelUpParticle.gameObject.SetActive(false);

            isTutorialDone = GameServices.TutorialManager.IsEventDone("money_to_buy_global");
            // Fast-forward is offered only after the global-upgrade tutorial step is done and the
            // base idle income is above zero. UpdateInfo applies the same rule again whenever
            // income info changes.
            FastForwardContainer.gameObject.SetActive(isTutorialDone && PlayerUtils.CalculateBaseIdleInfo() > 0);
        }

        private void OnShopButtonClicked()
        {
            menuManager.Present<ShopPopup>();
        }

        /// <summary>
        /// A null payload does nothing. Any non-null value plays the particle and the "pulse" tween
        /// on the level image.
        /// </summary>
        private void LevelPulse(object obj)
        {
            if (obj != null)
            {
                levelPulseParticle.Play();
                LevelImage.GetComponent<GGTween>().Run("pulse");
            }
        }

        /// <summary>
        /// The payload is ignored. The animator state comes from
        /// ChallengeUtils.CanCompleteAnyChallenge, checked on each progression notification.
        /// </summary>
        private void OnChallengeProgression(object obj)
        {
            if (ChallengeUtils.CanCompleteAnyChallenge())
            {
                ChallengeIconAnimator.Play("Idle");
            }
            else
            {
                ChallengeIconAnimator.Play("Ready");
            }
        }

        private void OnLevelUp(object obj)
        {
            if (obj != null)
            {
                // The particle object is activated before its Animator plays, because an Animator
                // on an inactive object does not run. After 0.8 seconds the particle is hidden
                // again and the diamond counter icon pulses, following the level diamond's pulse.
                levelUpParticle.gameObject.SetActive(true);
                DiamondImageLevel.GetComponent<GGTween>().Run("pulse");
                levelUpParticle.GetComponent<Animator>().Play("LevelUp");
                LeanTween.delayedCall(0.8f, () =>
                {
                    levelUpParticle.gameObject.SetActive(false);
                    DiamondImage.GetComponent<GGTween>().Run("pulse");
                });
            }
        }

        private void Update()
        {
            // Unscaled time keeps the count going even when Time.timeScale is changed, including
            // 0.
            timer += Time.unscaledDeltaTime;
            // The hand may appear only after the delay has passed and while no tutorial popup is
            // open. It is hidden instead when all rides are full. A boost tap restarts the wait
            // from zero.
            if (timer > GetBoostTutorialTime() && !IsTutorialPopupActive())
            {
                if (AttractionUtils.IsAllRidesFull())
                    boostTutorialHand.SetActive(false);
                else
                    boostTutorialHand.SetActive(true);
            }

            // A tutorial popup always hides the hand, even one that became visible before the
            // popup opened. The check above only stops it from being shown.
            if (IsTutorialPopupActive() && boostTutorialHand.activeInHierarchy)
            {
                boostTutorialHand.SetActive(false);
            }

            // The visitor-rush text and spinning image exist only while the context has a visitor
            // rush. The remaining time comes from its timer, read as seconds.
            visitorRushText.gameObject.SetActive(gameContext.hasVisitorRush);
            VisitorRushImage.gameObject.SetActive(gameContext.hasVisitorRush);
            if (gameContext.hasVisitorRush)
            {
                visitorRushText.text = UIUtils.FormatTimeLite(TimeSpan.FromSeconds(gameContext.visitorRush.timer));
                // Adds 0.35 degrees around Z per frame, so the spin speed depends on the frame
                // rate: at 60 frames per second that is 21 degrees a second.
                VisitorRushImage.transform.eulerAngles += new Vector3(0, 0, 0.35f);
            }

            BoosterPackBg.transform.eulerAngles += new Vector3(0, 0, 0.35f);

            // Exactly one of the two powerup containers is active, matching hasBoostPowerup.
            BoostPowerupDeactiveContainer.gameObject.SetActive(!gameContext.hasBoostPowerup);
            BoostPowerupActiveContainer.gameObject.SetActive(gameContext.hasBoostPowerup);

            if (gameContext.hasBoostPowerup)
            {
                boostPowerupTimeText.text = UIUtils.FormatTime(TimeSpan.FromSeconds(gameContext.boostPowerup.timer));
                // BoostSprites needs at least two entries: index 1 while the powerup runs and
                // index 0 otherwise.
                BoostButton.GetComponent<Image>().sprite = BoostSprites[1];
            }
            else
            {
                BoostButton.GetComponent<Image>().sprite = BoostSprites[0];
            }

            // FastForwardSprites also needs two entries. The spinning fast-forward image is shown
            // only while fast-forward is inactive.
            FastForwardButton.image.sprite = FastForwardSprites[gameContext.hasFastForward ? 1 : 0];
            FastForwardImage.gameObject.SetActive(!gameContext.hasFastForward);
            FastForwardImage.transform.eulerAngles += new Vector3(0, 0, 0.35f);

            // Refreshes the fast-forward flag set in Start with the same tutorial event; the prestige
            // button follows its own event.
            isTutorialDone = GameServices.TutorialManager.IsEventDone("money_to_buy_global");
            PrestigeButton.gameObject.SetActive(GameServices.TutorialManager.IsEventDone("enough_money_for_attupgrade"));
        }

        /// <summary>
        /// True only when the presented popup's runtime type is exactly TutorialPopup. Equals on
        /// Type does not match subclasses.
        /// </summary>
        private bool IsTutorialPopupActive()
        {
            if (menuManager.GetPresentingPopup() != null && menuManager.GetPresentingPopup().GetType().Equals(typeof(TutorialPopup)))
                return true;

            return false;
        }

        /// <summary>
        /// Before the "enough_money_for_attendant" event is done, the hand waits the tutorial
        /// delay. After that it waits the normal delay.
        /// </summary>
        private float GetBoostTutorialTime()
        {
            if (!GameServices.TutorialManager.IsEventDone("enough_money_for_attendant"))
                return Constants.Tutorial.BOOST_HAND_TUTORIAL_TIME;
            else
                return Constants.Tutorial.BOOST_HAND_NORMAL_TIME;
        }

        private void GoldPulse(object obj)
        {
            if (obj != null)
            {
                GoldImage.GetComponent<GGTween>().Run("pulse");
            }
        }

        /// <summary>
        /// The payload is compared as a string. "active" shows the container and reports the offer,
        /// with the pack timer truncated by the int cast (12.9 becomes 12). "expired" hides it, and
        /// any other value leaves the container unchanged.
        /// </summary>
        private void OnBoosterPackStateChanged(object obj)
        {
            if (obj != null)
            {
                var state = obj.ToString();
                if (state.Equals("active"))
                {
                    BoosterPackContainer.gameObject.SetActive(true);
                    AnalyticsUtils.SendOfferEvent("visible",
                        (int)Contexts.sharedInstance.game.boosterPacks.activePackTimer,
                        Contexts.sharedInstance.game.boosterPacks.activePack);
                }
                else if (state.Equals("expired"))
                {
                    BoosterPackContainer.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A null payload, as sent from OnAfterReveal, leaves the gold text unchanged but still
        /// refreshes the prestige and global-upgrade glows.
        /// </summary>
        private void UpdateGold(object obj)
        {
            if (obj != null)
                GoldText.text = obj.ToString();

            if (Contexts.sharedInstance.game.playerEntity.prestige.isAvailable)
            {
                if (!canDoPrestige)
                {
                    AnalyticsUtils.SendPrestigeEvent("available", PrestigeUtils.GetDiamondAmount().ToString(), PrestigeUtils.GetGoldBoostAmount().ToString());
                }
                canDoPrestige = true;
                PrestigeButtonContainer.GetComponent<Animator>().Play("button_glow");
            }
            else
            {
                canDoPrestige = false;
                PrestigeButtonContainer.GetComponent<Animator>().Play("idle");
            }

            // This glow is also recomputed in UpdateDiamond and UpdateInfo, so it always reflects
            // whichever of those updates came last.
            GlobalUpgradeAnimator.Play(PlayerUtils.CanPurchaseUpgrade() ? "button_glow" : "idle");
        }

        private void UpdateDiamond(object obj)
        {
            if (obj != null)
                DiamondText.text = obj.ToString();

            GlobalUpgradeAnimator.Play(PlayerUtils.CanPurchaseUpgrade() ? "button_glow" : "idle");
        }

        private void UpdateInfo(object obj)
        {
            if (obj == null)
                return;

            GoldInfoText.text = obj.ToString();

            // The period boost is shown as its inverse, and "0.#" keeps at most one decimal: a
            // factor of 0.5 displays as x2, and 0.4 as x2.5. The sprite tags are TextMeshPro rich
            // text.
            PeriodPercentage.text = "<sprite name=\"time\">x" + (1f / AttractionUtils.GetGlobalPeriodBoostValue()).ToString("0.#");
            IncomePercentage.text = "<sprite name=\"gold\">x" + AttractionUtils.GetGlobalIncomeBoostValue().ToString("0.#");

            GlobalUpgradeAnimator.Play(PlayerUtils.CanPurchaseUpgrade() ? "button_glow" : "idle");
            FastForwardContainer.gameObject.SetActive(isTutorialDone && PlayerUtils.CalculateBaseIdleInfo() > 0);
        }

        private void UpdateXP(object obj)
        {
            if (obj == null)
                return;

            // XP display needs a player entity. Without a level component the HUD falls back to
            // level 1 with an empty bar.
            if (!gameContext.isPlayer)
                return;

            var player = gameContext.playerEntity;
            if (player.hasLevel)
            {
                LevelText.text = player.level.value.ToString();
                // Fill is the progress toward the next level. For example, 50 xp with 200 required
                // for level+1 gives 0.25. The float cast keeps the division fractional.
                LevelBar.fillAmount = ((float)player.level.xp) / PlayerUtils.GetRequiredXpForLevel(player.level.value + 1);
            }
            else
            {
                LevelText.text = "1";
                LevelBar.fillAmount = 0;
            }
        }

        private void OnBoosterPackButtonClicked()
        {
            menuManager.Present<BoosterPackPopup>();
            AnalyticsUtils.SendOfferEvent("click",
                        (int)Contexts.sharedInstance.game.boosterPacks.activePackTimer,
                        Contexts.sharedInstance.game.boosterPacks.activePack);
        }

        private void OnBoostButtonClicked()
        {
            // Each tap increments the click-boost counter, signals "boost_button" through UIBind
            // and resets the hand timer, so the hand stays hidden for another full delay.
            Contexts.sharedInstance.game.gameEntity.clickBoostCounter.value++;
            UIBind.Instance.Set("boost_button", true);

            SessionUtils.data.boost_tap++;
            timer = 0;
            boostTutorialHand.SetActive(false);
            // The floating text appears one world unit above the tap point. Setting z to 0 puts it
            // on the z=0 plane instead of at the depth returned by ScreenToWorldPoint.
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            position.z = 0;
            position.y += 1;

            // "0.##" prints up to two decimals, so a boost of 0.5 shows as +0.5s.
            FloatingText.Instance.Create("+" + AttractionUtils.GetClickBoost().ToString("0.##") + "s", null, position, 0.6f,
                80, 1.4f, null, Util.HexToColor("1C9EEB"), 50, TMPro.TextAlignmentOptions.Center);
        }

        private void OnPrestigeButtonClicked()
        {
            menuManager.Present<PrestigePopup>();
            AnalyticsUtils.SendUIEvent("prestige", GetType().Name);
            AnalyticsUtils.SendPrestigeEvent("icon_click", PrestigeUtils.GetDiamondAmount().ToString(), PrestigeUtils.GetGoldBoostAmount().ToString());
        }

        private void OnUpgradeButtonClicked()
        {
            menuManager.Present<GlobalUpgradePopup>();
            AnalyticsUtils.SendUIEvent("global_upgrade", GetType().Name);
            // Opening the popup advances the tutorial only while the "money_to_buy_global" step is
            // still pending.
            if (GameServices.TutorialManager.IsEventDone("money_to_buy_global"))
            {
                return;
            }

            BrataRen.Tutorial.TutorialController.Instance.PublishNextEvent();
        }

        private void OnChallengeButtonClicked()
        {
            menuManager.Present<ChallengesPopup>();
        }

        private void OnVisitorRushButtonClicked()
        {
            // The tutorial is advanced before the popup is presented, but only while
            // "unlocked_ride_4_attendant" is not done. The popup opens either way.
            if (!GameServices.TutorialManager.IsEventDone("unlocked_ride_4_attendant"))
            {
                BrataRen.Tutorial.TutorialController.Instance.PublishNextEvent();
            }
            menuManager.Present<VisitorRushPopup>();
        }

        private void OnFastForwardButtonClicked()
        {
            // Same pattern as visitor rush, gated by "unlocked_ride_5_attendant".
            if (!GameServices.TutorialManager.IsEventDone("unlocked_ride_5_attendant"))
            {
                BrataRen.Tutorial.TutorialController.Instance.PublishNextEvent();
            }
            menuManager.Present<FastForwardPopup>();
        }

        private void OnBoostPowerupButtonClicked()
        {
            menuManager.Present<BoostPowerupPopup>();
        }

        private void OnSettingsButtonClicked()
        {
            menuManager.Present<SettingsMenu>();
            AnalyticsUtils.SendUIEvent("settings", GetType().Name);
        }

        // for update UI after reveal because menu set invisible at first time
        protected override void OnAfterReveal()
        {
            base.OnAfterReveal();
            UpdateGold(null);
        }

        private void OnDestroy()
        {
            BoostButton.onClick.RemoveListener(OnBoostButtonClicked);
            PrestigeButton.onClick.RemoveListener(OnPrestigeButtonClicked);
            UpgradeButton.onClick.RemoveListener(OnUpgradeButtonClicked);
            SettingsButton.onClick.RemoveListener(OnSettingsButtonClicked);
            VisitorRushButton.onClick.RemoveListener(OnVisitorRushButtonClicked);

            UIBind.Instance.Unbind("currency.gold", UpdateGold);
            UIBind.Instance.Unbind("currency.diamond", UpdateDiamond);
            UIBind.Instance.Unbind("currency.per_info", UpdateInfo);
            UIBind.Instance.Unbind("update_xp", UpdateXP);
            UIBind.Instance.Unbind("booster_pack_state", OnBoosterPackStateChanged);
            UIBind.Instance.Unbind("level_up", OnLevelUp);
            UIBind.Instance.Unbind("challenge_progression", OnChallengeProgression);
            UIBind.Instance.Unbind("gold_pulse", GoldPulse);
            UIBind.Instance.Unbind("level_pulse", LevelPulse);
        }
    }
}
