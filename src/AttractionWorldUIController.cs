/*
 * Drives the floating UI panel over one attraction entity: its period and income readouts, the
 * hold-to-repeat income and period upgrade buttons, and the popups for buying an attendant (with
 * gold or a rewarded ad) and upgrading or rerolling it (with gold, diamonds or an ad). SetEntity
 * must run first, because nearly every handler reads `entity`; it also subscribes to UIBind keys,
 * which Reset removes. Button and touch handlers are wired in Awake and removed in OnDestroy. Each
 * purchase follows one order: check the currency, spend it, change the entity or queue an upgrade
 * command, send analytics, advance the tutorial, then refresh the buttons.
 */
using BrataRen.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Lean;
using UnityEngine.Events;
using Entitas;
using System.Collections.Generic;

/// <summary>
/// Holds no game state of its own beyond the bound entity, the hold timers, per-press analytics
/// totals and two tutorial or popup flags; every displayed value is recomputed from the entity and
/// from AttractionUtils and PlayerUtils.
/// </summary>
public class AttractionWorldUIController : MonoBehaviour
{
    GameEntity entity;

    /// <summary>
    /// Seconds the income button has been held since its last fired upgrade; Update fires again
    /// once this passes HOLD_TIME.
    /// </summary>
    float incomeButtonTimer = 0;
    float periodButtonTimer = 0;
    /// <summary>
    /// The first repeat fires after 0.4 s of holding. Each repeat then sets the timer to
    /// INTERVAL_TIME, so later repeats come about every 0.4 - 0.32 = 0.08 s.
    /// </summary>
    const float HOLD_TIME = 0.4f;
    const float INTERVAL_TIME = 0.32f;

    /// <summary>
    /// While false, SetAutomateButton refuses to close the automate popup. It is false while a
    /// rewarded ad is loading and true again once OnVideoStart runs.
    /// </summary>
    bool canCloseAutomatePopup = false;

#region Fields

    [SerializeField]
    GameObject topContainer;

    [SerializeField]
    Image timerImage;
    [SerializeField]
    RawImage timerRawImage;
    [SerializeField]
    TextMeshProUGUI infoText;
    [SerializeField]
    GameObject coinImage;

#region Income
    [Header("Income")]
    [SerializeField]
    Image incomeImageBar;
    [SerializeField]
    ButtonWithEvents incomeBoostButton;
    [SerializeField]
    TextMeshProUGUI incomeBoostAmount;
    [SerializeField]
    TextMeshProUGUI incomeBoostCost;
#endregion

#region Period
    [Header("Period")]
    [SerializeField]
    Image periodImageBar;
    [SerializeField]
    ButtonWithEvents periodBoostButton;
    [SerializeField]
    TextMeshProUGUI periodBoostAmount;
    [SerializeField]
    TextMeshProUGUI periodBoostCost;
#endregion

#region Automate
    [Header("Automate")]
    [SerializeField]
    GameObject automateButtonsContainer;
    [SerializeField]
    Button automateButton;
    [SerializeField]
    Button automateGoldButton;
    [SerializeField]
    Button automateRewardedButton;
    [SerializeField]
    GameObject automateRewardedLoadingImage;
    [SerializeField]
    GameObject automateRewardedContentContainer;
    [SerializeField]
    TextMeshProUGUI automateGoldCostText;
    [SerializeField]
    GameObject automateDisabledGO;
    [SerializeField]
    GameObject automateEnabledGO;
#endregion

#region AutomateUpgrade
    [Header("AutomateUpgrade")]
    [SerializeField]
    GameObject attendantUpgradeContainer;
    [SerializeField]
    GameObject attendantUpgradeButtonContainer;
    [SerializeField]
    GameObject attendantRerollButtonContainer;
    [SerializeField]
    Image currentAtttendantImage;
    [SerializeField]
    TextMeshProUGUI currentAttendantName;
    [SerializeField]
    TextMeshProUGUI currentAttendantInfo;
    [SerializeField]
    Button attendantUpgradeButton;
    [SerializeField]
    TextMeshProUGUI attendantUpgradeButtonText;
    [SerializeField]
    Button attendantRerollRewardedButton;
    [SerializeField]
    GameObject attendantRerollRewardedLoading;
    [SerializeField]
    GameObject attendantRerollRewardedContainer;
    [SerializeField]
    Button attendantRerollDiamondButton;
    [SerializeField]
    TextMeshProUGUI attendantRerollDiamondButtonText;
#endregion

    /// <summary>
    /// Per-press analytics state: the level when the button went down and the gold spent since
    /// then, reported on release.
    /// </summary>
    int incomeUpgradeTimes = 0;
    int incomeUpgradeLastlevel = 0;
    double incomeUpgradeTotalAmount = 0;

    int periodUpgradeTimes = 0;
    int periodUpgradeLastlevel = 0;
    double periodUpgradeTotalAmount = 0;

#endregion

    /// <summary>
    /// Set when the tutorial reaches the attendant upgrade step. It lets SetAutomateUpgradeButton
    /// show the popup during that step, and it keeps UpdateButtonStatus from publishing the upgrade
    /// event twice.
    /// </summary>
    bool isUpgradeTutorialTriggered = false;

    void Awake()
    {
        automateButton.onClick.AddListener(OnAutomateButtonClicked);
        automateGoldButton.onClick.AddListener(OnAutomateGoldButtonClicked);
        automateRewardedButton.onClick.AddListener(OnAutomateRewardedButtonClicked);

        attendantUpgradeButton.onClick.AddListener(OnAttendantUpgradeButtonClicked);
        attendantRerollRewardedButton.onClick.AddListener(OnAttendantRerollRewardedClicked);
        attendantRerollDiamondButton.onClick.AddListener(OnAttendantRerollDiamondClicked);

        incomeBoostButton.OnPointerDownEvent += IncomeBoostButton_OnPointerDownEvent;
        periodBoostButton.OnPointerDownEvent += PeriodBoostButton_OnPointerDownEvent;
        incomeBoostButton.OnPointerUpEvent += IncomeBoostButton_OnPointerUpEvent;
        periodBoostButton.OnPointerUpEvent += PeriodBoostButton_OnPointerUpEvent;
        
        // The rewarded automate option stays hidden until the tutorial has recorded that the
        // player could afford an attendant.
        automateRewardedButton.gameObject.SetActive(GameServices.TutorialManager.IsEventDone("enough_money_for_attendant"));

        // Every finger down anywhere goes to LeanTouch_OnFingerDown, which closes the popups when
        // the touch lands outside them.
        LeanTouch.OnFingerDown += LeanTouch_OnFingerDown;
    }

    void OnDestroy()
    {
        automateButton.onClick.RemoveListener(OnAutomateButtonClicked);
        automateGoldButton.onClick.RemoveListener(OnAutomateGoldButtonClicked);
        automateRewardedButton.onClick.RemoveListener(OnAutomateRewardedButtonClicked);

        attendantUpgradeButton.onClick.RemoveListener(OnAttendantUpgradeButtonClicked);
        attendantRerollRewardedButton.onClick.RemoveListener(OnAttendantRerollRewardedClicked);
        attendantRerollDiamondButton.onClick.RemoveListener(OnAttendantRerollDiamondClicked);

        incomeBoostButton.OnPointerDownEvent -= IncomeBoostButton_OnPointerDownEvent;
        periodBoostButton.OnPointerDownEvent -= PeriodBoostButton_OnPointerDownEvent;
        incomeBoostButton.OnPointerUpEvent -= IncomeBoostButton_OnPointerUpEvent;
        periodBoostButton.OnPointerUpEvent -= PeriodBoostButton_OnPointerUpEvent;

        LeanTouch.OnFingerDown -= LeanTouch_OnFingerDown;
    }

    /// <summary>
    /// Binds this panel to an attraction and builds its UI. `entity` is assigned first because
    /// UpdateUI and every other step below read it.
    /// </summary>
    public void SetEntity(GameEntity _entity)
    {
        entity = _entity;

        UpdateUI();

        // Mirrors the automate button to match the attraction's side. An entity at x = -3 gives x
        // = 1, so the button's world x becomes +|x| and both automate visuals keep a positive x
        // scale. An entity at x = 3 gives -1 and flips all three.
        var x = entity.position.value.x < 0 ? 1 : -1;
        automateButton.transform.position = new Vector3(x*Mathf.Abs(automateButton.transform.position.x), automateButton.transform.position.y, automateButton.transform.position.z);
        automateEnabledGO.transform.localScale = new Vector3(x*Mathf.Abs(automateEnabledGO.transform.localScale.x), automateEnabledGO.transform.localScale.y, automateEnabledGO.transform.localScale.z);
        automateDisabledGO.transform.localScale = new Vector3(x*Mathf.Abs(automateDisabledGO.transform.localScale.x), automateDisabledGO.transform.localScale.y, automateDisabledGO.transform.localScale.z);

        // These subscriptions stay until Reset unbinds the same keys with the same handlers.
        UIBind.Instance.Bind("currency.gold", UpdateButtonStatus);
        UIBind.Instance.Bind("boost_button", BoostTween);
        UIBind.Instance.Bind("update_attraction", UpdateAttractionValues);
        UIBind.Instance.Bind("attendant_upgraded", UpgradeAttendant);
        UpdateAutomateButton();

        // Called directly with the entity so that its current attendant model is spawned, not only
        // on later upgrade broadcasts.
        UpgradeAttendant(entity);

        // Puts the rewarded ad UI into its idle state and allows the automate popup to close.
        OnVideoStart();

		if(GameServices.TutorialManager.GetCurrentTutorialStepData() != null && GameServices.TutorialManager.GetCurrentTutorialStepData().stepId == "upgrade_attendant_1")
        {
            isUpgradeTutorialTriggered = true;
        }
    }

    /// <summary>
    /// Undoes the UIBind subscriptions made in SetEntity and stops any LeanTween running on the
    /// automate button.
    /// </summary>
    public void Reset()
    {
        UIBind.Instance.Unbind("boost_button", BoostTween);
        UIBind.Instance.Unbind("currency.gold", UpdateButtonStatus);
        UIBind.Instance.Unbind("update_attraction", UpdateAttractionValues);
        UIBind.Instance.Unbind("attendant_upgraded", UpgradeAttendant);
        LeanTween.cancel(automateButton.gameObject);
    }

    /// <summary>
    /// Reacts to a boost broadcast by pulsing the panel. If the attraction is automated, it also
    /// flies a gold icon when this boost will complete the current cycle and the panel lies within
    /// 16 world units of the camera in the XY plane. For example, timer 4.5, click boost 1 and
    /// period 5 give 5.5 &gt; 5, so the icon flies.
    /// </summary>
    void BoostTween(object obj)
    {
        if (obj == null)
            return;

        topContainer.GetComponent<GGTween>().Run("pulse");

        if (!entity.isAutomated)
            return;

        var clickBoost = AttractionUtils.GetClickBoost();
        var timer = entity.generateCurrency.timer;
        var period = AttractionUtils.GetPeriodOfEntity(entity);
        var camPos = Camera.main.transform.position;
        // Z is zeroed on both points so that the camera's depth offset does not count toward the
        // distance.
        camPos.z = 0;
        var uiPos = transform.position;
        uiPos.z = 0;
        if (timer + clickBoost > period && Mathf.Abs(Vector3.Distance(camPos,uiPos)) < 16)
        {
            FloatingImageManager.Instance.Fly("gold", this.entity.view.controller.transform.position + new Vector3(0,2.25f));
        }
    }

    /// <summary>
    /// Writes the recomputed income and period back onto the entity's components before redrawing,
    /// so the info text shows the new values.
    /// </summary>
    void UpdateAttractionValues(object obj)
    {
        if (entity == null)
            return;
        
        entity.income.value = AttractionUtils.GetIncomeOfEntity(entity);
        entity.period.value = AttractionUtils.GetPeriodOfEntity(entity);


        UpdateUI();
    }

    /// <summary>
    /// Handles the "attendant_upgraded" broadcast, whose payload is the upgraded entity. Only the
    /// panel whose entity matches swaps its attendant model: pooled children under the enabled
    /// visual go back to the ObjectPool, then the prefab named in the attendant's config is taken
    /// from the pool and attached.
    /// </summary>
    void UpgradeAttendant(object obj)
    {
        if (entity == null)
            return;

        if (obj == null)
            return;

        if (!entity.hasAttendant)
            return;

        if (((GameEntity) obj).Equals(entity))
        {

            if(automateEnabledGO.transform.childCount > 0)
            {
                foreach (PooledObjectMonoExtension child in automateEnabledGO.transform.GetComponentsInChildren<PooledObjectMonoExtension>())
                {
                    ObjectPool.GetInstance().ReturnObject(child.gameObject);
                }
            }

            ConfigEntity configEntity = ConfigManager.GetConfigEntity(entity.attendant.id);
            GameObject go = ObjectPool.GetInstance().GetObject(configEntity.prefab.name);
            go.transform.SetParent(automateEnabledGO.transform);
            // Pooled objects may come back with a stale transform, so the position and scale are
            // reset after reparenting.
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the automate and upgrade popups when a touch misses them. Hits come back from
    /// RaycastAll ordered front to back. A hit on the automate button itself, or on an object named
    /// "Shadow", stops the loop, so that button's own click handler does the toggling. Hits on
    /// popup parts are skipped. Any other hit closes both popups.
    /// </summary>
    void LeanTouch_OnFingerDown (LeanFinger finger)
    {
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = finger.ScreenPosition;
        List<RaycastResult> hitResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerData, hitResults);

        if(hitResults.Count > 0)
        {
            foreach (RaycastResult hit in hitResults)
            {
                if(hit.gameObject.Equals(automateButton.gameObject) || hit.gameObject.name.Equals("Shadow"))
                    break;

                if(hit.gameObject.Equals(automateButtonsContainer.gameObject) || 
                    hit.gameObject.Equals(automateGoldButton.gameObject) || 
                    hit.gameObject.Equals(automateRewardedButton.gameObject) ||
                    hit.gameObject.Equals(attendantUpgradeContainer.gameObject) ||
                    hit.gameObject.Equals(attendantUpgradeButton.gameObject) ||
                    hit.gameObject.Equals(attendantRerollDiamondButton.gameObject) ||
                    hit.gameObject.Equals(attendantRerollRewardedButton.gameObject)
                    )
                    continue;
                
                SetAutomateButton(false);
                SetAutomateUpgradeButton(false);
            }
        }
        else
        {
            SetAutomateUpgradeButton(false);
            SetAutomateButton(false);
        }
    }

    /// <summary>
    /// Stores the level at press time so that on release the number of levels gained is the current
    /// level minus this one; the spend total starts again at each press.
    /// </summary>
    void IncomeBoostButton_OnPointerDownEvent()
    {
        incomeUpgradeTotalAmount = 0;
        incomeUpgradeLastlevel = entity.incomeLevel.value;
        OnIncomeBoostButtonClicked();
        incomeButtonTimer = 0;
    }

    /// <summary>
    /// Same as the income handler: it stores the period level at press time, clears the spend
    /// total, fires one upgrade at once and restarts the hold timer.
    /// </summary>
    void PeriodBoostButton_OnPointerDownEvent()
    {
        periodUpgradeTotalAmount = 0;
        periodUpgradeLastlevel = entity.periodLevel.value;
        OnPeriodBoostButtonClicked();
        periodButtonTimer = 0;
    }

    /// <summary>
    /// Levels gained in this press are the current level minus the level stored on pointer down.
    /// Pressed at level 10 and released at 14 gives 4. This overwrites the count kept by the click
    /// handler.
    /// </summary>
    void IncomeBoostButton_OnPointerUpEvent()
    {
        incomeUpgradeTimes = entity.incomeLevel.value - incomeUpgradeLastlevel;
        // The attraction's level is read from the player's attractionLevels dictionary by entity
        // id, so that id must be present as a key.
        AnalyticsUtils.SendEconSpendEvent("gold", "upgrade", "income_increase", incomeUpgradeLastlevel.ToString(), entity.id.value, Contexts.sharedInstance.game.playerEntity.attractionLevels.dict[entity.id.value].ToString(), incomeUpgradeTimes.ToString(), incomeUpgradeTotalAmount.ToString());
    }

    void PeriodBoostButton_OnPointerUpEvent()
    {
        periodUpgradeTimes = entity.periodLevel.value - periodUpgradeLastlevel;
        AnalyticsUtils.SendEconSpendEvent("gold", "upgrade", "period_decrease", periodUpgradeLastlevel.ToString(), entity.id.value, Contexts.sharedInstance.game.playerEntity.attractionLevels.dict[entity.id.value].ToString(), periodUpgradeTimes.ToString(), periodUpgradeTotalAmount.ToString());
    }

    /// <summary>
    /// Performs one income upgrade if the player has enough gold; otherwise it only refreshes the
    /// UI. The floating text shows the gain for one level, next income minus current income,
    /// multiplied by the effect value when attendant4 is assigned.
    /// </summary>
    void OnIncomeBoostButtonClicked()
    {
        var cost = AttractionUtils.GetIncomeUpgradeCostOfEntity(entity);
        if (PlayerUtils.HasCurrency("gold", cost))
        {
            incomeBoostButton.GetComponent<GGTween>().Run("pulse");

            var nextLevelBoostRatio = AttractionUtils.GetIncomeUpgradeBoostRatio(entity.incomeLevel.value+1);

            var currentIncome = AttractionUtils.GetIncome(entity.id.value, entity.incomeLevel.value);
            var nextIncome = AttractionUtils.GetIncome(entity.id.value, entity.incomeLevel.value+1);
            var value = nextIncome-currentIncome;
            if(entity.hasAttendant && entity.attendant.id.Equals("attendant4"))
            {
                value *= entity.attendant.effectValue;
            }

            // A boost ratio of 0 for the next level means the progress bar starts over. In that
            // case the text says BOOST and appears at the bar, not at the button.
            if (Mathf.Approximately(nextLevelBoostRatio, 0))
            {
                UIUtils.ShowBoostFloatingText(string.Format("+{0}{1} {2}", CurrencyUtils.Minify(value), "<sprite name=\"gold\">", "BOOST"), incomeImageBar.transform.position);
            }
            else
            {
                UIUtils.ShowUpgradeFloatingText(string.Format("+{0}{1}", CurrencyUtils.Minify(value), "<sprite name=\"gold\">"), incomeBoostButton.transform.position);
            }


            // The level change itself is queued as a command entity for the game systems to
            // process, so entity.incomeLevel may not have changed yet when UpdateUI runs below.
            Contexts.sharedInstance.game.CreateEntity().AddRideIncomeUpgradeCommand(entity);

            PlayerUtils.SpendCurrency("gold", cost);

            // Buying an upgrade also marks stored currency for collection, as a tap would.
            CollectCurrency(entity);

            incomeUpgradeTimes++;
            incomeUpgradeTotalAmount += cost;

            // The next tutorial event is published on each purchase while the gold-level tutorial
            // event has not been recorded.
            if (!GameServices.TutorialManager.IsEventDone("enough_gold_for_glevel"))
            {
                TutorialController.Instance.PublishNextEvent();
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// Period counterpart of OnIncomeBoostButtonClicked. It also requires the button to be
    /// interactable, and UpdatePeriodButton turns that off at the minimum period, so holding the
    /// button stops repeating once the period is maxed.
    /// </summary>
    void OnPeriodBoostButtonClicked()
    {
        var cost = AttractionUtils.GetPeriodUpgradeCostOfEntity(entity);
        if (PlayerUtils.HasCurrency("gold", cost) && periodBoostButton.interactable)
        {
            periodBoostButton.GetComponent<GGTween>().Run("pulse");


            var nextLevelBoostRatio = AttractionUtils.GetPeriodUpgradeBoostRatio(entity.periodLevel.value+1);

            var currentPeriod = AttractionUtils.GetPeriod(entity.id.value, entity.periodLevel.value);
            var nextPeriod = AttractionUtils.GetPeriod(entity.id.value, entity.periodLevel.value+1);
            // The shown value is the period difference for one level, scaled by the effect value
            // when attendant5 is assigned. It is printed with up to two decimals, so -0.254 shows
            // as "-0.25s".
            var value = nextPeriod-currentPeriod;
            if(entity.hasAttendant && entity.attendant.id.Equals("attendant5"))
            {
                value *= (float)entity.attendant.effectValue;
            }
            
            

            if (Mathf.Approximately(nextLevelBoostRatio, 0))
            {
            UIUtils.ShowBoostFloatingText(string.Format("{0:0.##}s {1}", value, "BOOST"), periodImageBar.transform.position);
            }
            else
            {
                UIUtils.ShowUpgradeFloatingText(string.Format("{0:0.##}s", value), periodBoostButton.transform.position);
            }

            PlayerUtils.SpendCurrency("gold", cost);

            Contexts.sharedInstance.game.CreateEntity().AddRidePeriodUpgradeCommand(entity);

            CollectCurrency(entity);

            periodUpgradeTimes++;
            periodUpgradeTotalAmount += cost;

            if (!GameServices.TutorialManager.IsEventDone("enough_gold_for_tlevel"))
            {
                TutorialController.Instance.PublishNextEvent();
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// Scrolls the MAX-state timer texture 0.025 UV units left each frame, then runs the
    /// hold-to-repeat logic for both upgrade buttons. The first upgrade of a press comes from the
    /// pointer down handler, not from here.
    /// </summary>
    void Update()
    {
        timerRawImage.uvRect = new Rect(new Vector2(timerRawImage.uvRect.position.x - 0.025f, timerRawImage.uvRect.position.y), timerRawImage.uvRect.size);
        if (incomeBoostButton.IsClicked())
        {
            incomeButtonTimer += Time.deltaTime;
            if (incomeButtonTimer > HOLD_TIME)
            {
                OnIncomeBoostButtonClicked();
                incomeButtonTimer = INTERVAL_TIME;
            }
        }

        if (periodBoostButton.IsClicked())
        {
            periodButtonTimer += Time.deltaTime;
            if (periodButtonTimer > HOLD_TIME)
            {
                OnPeriodBoostButtonClicked();
                periodButtonTimer = INTERVAL_TIME;
            }
        }
    }

    /// <summary>
    /// amount is used as the Image fill, where 0 is empty and 1 is full.
    /// </summary>
    public void SetTimer(float amount)
    {
        timerImage.fillAmount = amount;
    }

    public void SetCoin(bool value)
    {
        coinImage.SetActive(value);
    }

    /// <summary>
    /// Needs a bound entity. The info line shows the period with up to two decimals, followed by
    /// the minified income with a gold sprite.
    /// </summary>
    public void UpdateUI()
    {
        infoText.text = string.Format("<#FF9D00FF>{0:0.##}s  <#544F46FF>{1} {2}", entity.period.value, "<sprite name=\"gold\">", CurrencyUtils.Minify(entity.income.value));
        UpdatePeriodButton();
        UpdateIncomeButton();
        UpdateAutomateButton();
    }

    /// <summary>
    /// Above the configured minimum period, it shows the fill timer, the bar ratio for the current
    /// level and the next cost. At or below the minimum, it shows the scrolling raw image, a full
    /// bar and "MAX". The button is interactable only when gold covers the cost and the period can
    /// still drop.
    /// </summary>
    void UpdatePeriodButton()
    {
        float minimumPeriod = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost.minimumPeriod;
        if (entity.period.value > minimumPeriod)
        {
            timerImage.gameObject.SetActive(true);
            timerRawImage.gameObject.SetActive(false);
            periodImageBar.fillAmount = AttractionUtils.GetPeriodUpgradeBoostRatio(entity.periodLevel.value);
            periodBoostCost.text = CurrencyUtils.Minify(AttractionUtils.GetPeriodUpgradeCostOfEntity(entity));
        }
        else
        {
            timerImage.gameObject.SetActive(false);
            timerRawImage.gameObject.SetActive(true);

            periodImageBar.fillAmount = 1;
            periodBoostCost.text = "MAX";
        }
        periodBoostButton.interactable = PlayerUtils.HasCurrency("gold", AttractionUtils.GetPeriodUpgradeCostOfEntity(entity)) && minimumPeriod < entity.period.value;
        periodBoostAmount.text = entity.periodLevel.value.ToString();
    }

    /// <summary>
    /// Income has no maximum here; the button depends only on whether the player can afford the
    /// next level.
    /// </summary>
    void UpdateIncomeButton()
    {
        incomeBoostButton.interactable = PlayerUtils.HasCurrency("gold", AttractionUtils.GetIncomeUpgradeCostOfEntity(entity));
        incomeBoostCost.text = CurrencyUtils.Minify(AttractionUtils.GetIncomeUpgradeCostOfEntity(entity));
        incomeBoostAmount.text = entity.incomeLevel.value.ToString();
        incomeImageBar.fillAmount = AttractionUtils.GetIncomeUpgradeBoostRatio(entity.incomeLevel.value);
    }

    /// <summary>
    /// Shows the enabled visual for automated attractions. Otherwise it shows the disabled visual
    /// with the gold cost and the buy button's interactable state.
    /// </summary>
    void UpdateAutomateButton()
    {
        if(entity.isAutomated) 
        {
            automateEnabledGO.SetActive(true);
            automateDisabledGO.SetActive(false);
        }
        else
        {
            automateGoldCostText.text = CurrencyUtils.Minify(AttractionUtils.GetAutomateCost(entity.id.value)) + "<sprite name=\"gold\">";
            automateGoldButton.interactable = PlayerUtils.HasCurrency("gold", AttractionUtils.GetAutomateCost(entity.id.value));
            automateEnabledGO.SetActive(false);
            automateDisabledGO.SetActive(true);

            // The animator state is set one frame later, so the entity is checked again because it
            // may have been reset or lost its id by then. "Ready" plays when gold covers the
            // automate cost, and "Idle" plays otherwise.
            Util.CallFrameDelayed(1, () =>
                {
                    if (entity != null && entity.hasId)
                    automateDisabledGO.GetComponentInChildren<Animator>()
                    .Play(PlayerUtils.HasCurrency("gold", AttractionUtils.GetAutomateCost(entity.id.value)) ? "Ready" : "Idle");
                });
        }
    }

    /// <summary>
    /// One button opens two different popups. A non-automated attraction toggles the buy popup and
    /// closes the upgrade one; an automated attraction does the reverse.
    /// </summary>
    void OnAutomateButtonClicked()
    {
        SetAutomateButton(!entity.isAutomated && !automateButtonsContainer.activeInHierarchy);
        SetAutomateUpgradeButton(entity.isAutomated && !attendantUpgradeContainer.activeInHierarchy);
    }

    /// <summary>
    /// Opens or closes the buy-attendant popup. The visible and close analytics are sent only when
    /// the state actually changes and the attendant-upgrade tutorial event is done.
    /// </summary>
    void SetAutomateButton(bool value)
    {
        if (value && !automateButtonsContainer.activeInHierarchy &&
            GameServices.TutorialManager.IsEventDone("enough_money_for_attupgrade"))
        {
            AnalyticsUtils.SendRewardedEvent("attendant", "visible", "1");
        }
        else
        if (!value && automateButtonsContainer.activeInHierarchy &&
            GameServices.TutorialManager.IsEventDone("enough_money_for_attupgrade") )
        {
            AnalyticsUtils.SendRewardedEvent("attendant", "close", "1");
        }

		// Closing is ignored while a rewarded ad is pending. Both the outside-touch handler and
		// OnSuccess go through this check.
		if(!value && !canCloseAutomatePopup)
		{
			return;
		}

		automateButtonsContainer.SetActive(value);

        // Opening the popup advances the tutorial only between the time-level event and the
        // attendant event.
        if(value && !GameServices.TutorialManager.IsEventDone("enough_money_for_attendant") && GameServices.TutorialManager.IsEventDone("enough_gold_for_tlevel"))
        {
            TutorialController.Instance.PublishNextEvent();
        }
    }

    /// <summary>
    /// Opens or closes the attendant popup. On open, it fills in the attendant's name, image and
    /// description, and shows the gold upgrade for attendant1 or the reroll options for any other
    /// attendant.
    /// </summary>
    void SetAutomateUpgradeButton(bool value)
    {
        if (value &&
            entity != null &&
            entity.hasAttendant &&
            !entity.attendant.id.Equals("attendant1")
            )
        {
            AnalyticsUtils.SendRewardedEvent(
                  "attendant_reroll"
                , "visible"
                , "1"
            );
        }

        if (entity != null && value && entity.hasAttendant)
        {
            var attendantConfig = ConfigManager.GetConfigEntity(entity.attendant.id);
            var rideConfig = ConfigManager.GetConfigEntity(entity.id.value);

            // "*x*" in the description becomes the effect value as a whole percentage: 0.255
            // becomes "25", because the cast drops the fraction.
            if (attendantConfig.info.description.Contains("*x*"))
            {
                currentAttendantInfo.text = attendantConfig.info.description.Replace("*x*", ((int)(entity.attendant.effectValue * 100)).ToString());
            }
            else
            {
                currentAttendantInfo.text = attendantConfig.info.description;
            }
            currentAttendantName.text = attendantConfig.info.title;
            currentAtttendantImage.sprite = SpriteLoader.GetSprite(attendantConfig.info.sprite);

            attendantUpgradeButtonContainer.gameObject.SetActive(entity.attendant.id.Equals("attendant1"));
            attendantRerollButtonContainer.gameObject.SetActive(!entity.attendant.id.Equals("attendant1"));
            
            var cost = rideConfig.automateUpgradeCost.value;
            attendantUpgradeButtonText.text = "Upgrade? <sprite name=\"gold\">" + CurrencyUtils.Minify(cost);
            attendantUpgradeButton.interactable = PlayerUtils.HasCurrency("gold", cost);
            
            // The diamond reroll cost grows with each attendant bought: diamondCost +
            // diamondScaler ^ boughtCount. For example, 10 + 2^3 = 18.
            var rerollCost = rideConfig.automateUpgradeCost.diamondCost + Mathf.Pow(rideConfig.automateUpgradeCost.diamondScaler, entity.attendant.boughtCount);
            attendantRerollDiamondButtonText.text = "<sprite name=\"diamond\">" + CurrencyUtils.Minify(rerollCost);
            attendantRerollDiamondButton.interactable = PlayerUtils.HasCurrency("diamond", rerollCost);

            // During the attendant-upgrade tutorial stage this publishes the next event. Unless
            // that step was reached through the tutorial flag, the popup is kept closed.
            if(!GameServices.TutorialManager.IsEventDone("enough_money_for_attupgrade") && GameServices.TutorialManager.IsEventDone("money_to_buy_global"))
            {
                TutorialController.Instance.PublishNextEvent();

                if(!isUpgradeTutorialTriggered)
                {
                    attendantUpgradeContainer.SetActive(false);
                    return;
                }
            }
        }

        attendantUpgradeContainer.SetActive(value);
    }

    /// <summary>
    /// Starts a rewarded ad for an attendant. It shows the loading state, locks the automate button
    /// and blocks the popup from closing until one of the ad callbacks restores the UI.
    /// </summary>
    void OnAutomateRewardedButtonClicked()
    {
        Debug.Log("Rewarded");

        automateRewardedContentContainer.SetActive(false);
        automateRewardedLoadingImage.SetActive(true);
        automateButton.GetComponent<CanvasGroup>().interactable = false;
		canCloseAutomatePopup = false;

        // The callbacks are, in order, success, failure and video start; 5 is the time limit
        // passed to the ad manager.
        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnSuccess, OnFail, OnVideoStart, 5);


        AnalyticsUtils.SendRewardedEvent("attendant","click","1");
    }

    /// <summary>
    /// Restores the idle rewarded UI. It runs when the video starts, on failure and once from
    /// SetEntity.
    /// </summary>
    void OnVideoStart()
    {
		canCloseAutomatePopup = true;
        automateRewardedContentContainer.SetActive(true);
        automateRewardedButton.interactable = true;
        automateRewardedLoadingImage.SetActive(false);
        automateButton.GetComponent<CanvasGroup>().interactable = true;
        UpdateAutomateButton();
    }

    void OnFail()
    {
        OnVideoStart();

        UIUtils.ShowGenericPopup("Something went wrong", "Video failed to load. Try again later.", "Okay", null, true);

        AnalyticsUtils.SendRewardedEvent("attendant", "fail_to_fill", "1");
    }

    /// <summary>
    /// The reward grants the attendant, then closes the buy popup.
    /// </summary>
    void OnSuccess()
    {
        ActivateAutomate();

        AnalyticsUtils.SendRewardedEvent("attendant", "success", "1");

        SetAutomateButton(false);
    }

    /// <summary>
    /// Buys the base attendant with gold. Nothing happens if gold falls short, though the button is
    /// normally disabled then.
    /// </summary>
    void OnAutomateGoldButtonClicked()
    {
        var cost = AttractionUtils.GetAutomateCost(entity.id.value);
        if (PlayerUtils.HasCurrency("gold", cost))
        {
            PlayerUtils.SpendCurrency("gold", cost);

            ActivateAutomate();

            AnalyticsUtils.SendEconSpendEvent("gold", "buy", "automate", "null", entity.id.value, Contexts.sharedInstance.game.playerEntity.attractionLevels.dict[entity.id.value].ToString(), "1", AttractionUtils.GetAutomateCost(entity.id.value).ToString());

            if(!GameServices.TutorialManager.IsEventDone("enough_money_for_attendant"))
            {
                TutorialController.Instance.PublishNextEvent();
            }

            SetAutomateButton(false);
        }
    }

    /// <summary>
    /// Spends gold to replace attendant1 through AttractionUtils.SelectAttendant, then closes the
    /// popup and refreshes the automate visuals.
    /// </summary>
    void OnAttendantUpgradeButtonClicked()
    {
        var rideConfig = ConfigManager.GetConfigEntity(entity.id.value);
        var cost = rideConfig.automateUpgradeCost.value;
        if (PlayerUtils.HasCurrency("gold", cost))
        {
            PlayerUtils.SpendCurrency("gold", cost);

            AttractionUtils.SelectAttendant(entity);

            AnalyticsUtils.SendEconSpendEvent("gold", "buy", "upgrade_attendant", "null", entity.id.value, Contexts.sharedInstance.game.playerEntity.attractionLevels.dict[entity.id.value].ToString(), "1", cost.ToString());

            if(!GameServices.TutorialManager.IsEventDone("enough_money_for_attupgrade"))
            {
                TutorialController.Instance.PublishNextEvent();
            }

            SetAutomateUpgradeButton(false);
            UpdateAutomateButton();
        }
    }

    /// <summary>
    /// Starts a rewarded ad for a reroll. A 5.1 s timer restores the buttons whatever the ad does,
    /// just after the 5 s limit given to the ad manager.
    /// </summary>
    void OnAttendantRerollRewardedClicked()
    {
        attendantRerollRewardedContainer.SetActive(false);
        attendantRerollRewardedLoading.SetActive(true);

        GameServices.AdManager.ShowRewardedVideoWithTimeLimit(OnSuccessAttendant, OnFailAttendant, OnVideoStartAttendant, 5);
        automateButton.GetComponent<CanvasGroup>().interactable = false;
        
        Util.CallTimeDelayed(5.1f, () =>
        {
            OnVideoStartAttendant();
        });

        AnalyticsUtils.SendRewardedEvent("attendant_reroll", "click", "1");
    }
    
    void OnVideoStartAttendant()
    {
        attendantRerollRewardedContainer.SetActive(true);
        attendantRerollRewardedLoading.SetActive(false);
        automateButton.GetComponent<CanvasGroup>().interactable = true;
        UpdateAutomateButton();
    }

    void OnFailAttendant()
    {
        OnVideoStartAttendant();

        UIUtils.ShowGenericPopup("Something went wrong", "Video failed to load. Try again later.", "Okay", null, true);

        AnalyticsUtils.SendRewardedEvent("attendant_reroll", "fail_to_fill", "1");
    }

    /// <summary>
    /// The ad reward rerolls the attendant at no currency cost.
    /// </summary>
    void OnSuccessAttendant()
    {
        AttractionUtils.SelectAttendant(entity);
        SetAutomateUpgradeButton(false);
        AnalyticsUtils.SendRewardedEvent("attendant_reroll", "success", "1");
    }

    /// <summary>
    /// The cost is computed with the same formula SetAutomateUpgradeButton displays, so the price
    /// shown matches the amount charged.
    /// </summary>
    void OnAttendantRerollDiamondClicked()
    {
        var rideConfig = ConfigManager.GetConfigEntity(entity.id.value);
        var cost = rideConfig.automateUpgradeCost.diamondCost + Mathf.Pow(rideConfig.automateUpgradeCost.diamondScaler, entity.attendant.boughtCount);
        if (PlayerUtils.HasCurrency("diamond", cost))
        {
            PlayerUtils.SpendCurrency("diamond", cost);

            AttractionUtils.SelectAttendant(entity);

            AnalyticsUtils.SendEconSpendEvent("diamond", "buy", "reroll_attendant", "null", entity.id.value, Contexts.sharedInstance.game.playerEntity.attractionLevels.dict[entity.id.value].ToString(), "1", cost.ToString());
            SetAutomateUpgradeButton(false);
            UpdateAutomateButton();
        }
    }

    /// <summary>
    /// Marks the attraction automated and gives it the base attendant1, then refreshes the idle
    /// info, the panel and the automate visuals. The ride4 and ride5 tutorial events fire only the
    /// first time those rides get an attendant.
    /// </summary>
    void ActivateAutomate()
    {
        entity.isAutomated = true;
        AttractionUtils.AddAttendant(entity, "attendant1");

        UIUtils.UpdateIdleInfo();
        UpdateUI();
        automateButton.GetComponent<GGTween>().Run("pulse");

        UpdateAutomateButton();

        if(entity.id.value.Equals("ride4") && !GameServices.TutorialManager.IsEventDone("unlocked_ride_4_attendant"))
        {
            TutorialBus.PublishGameEvent("unlocked_ride_4_attendant");
            GameServices.TutorialManager.SetTutorialEventName("unlocked_ride_4_attendant");
        }
        if(entity.id.value.Equals("ride5") && !GameServices.TutorialManager.IsEventDone("unlocked_ride_5_attendant"))
        {
            TutorialBus.PublishGameEvent("unlocked_ride_5_attendant");
            GameServices.TutorialManager.SetTutorialEventName("unlocked_ride_5_attendant");
        }
    }

    /// <summary>
    /// Runs on every change of "currency.gold". It refreshes the affordability of all buttons when
    /// a player entity exists, then raises tutorial events the first time the player can afford an
    /// attendant or an attendant upgrade.
    /// </summary>
    void UpdateButtonStatus(object obj)
    {
        var gameContext = Contexts.sharedInstance.game;
        if (gameContext.isPlayer)
        {
            UpdatePeriodButton();
            UpdateIncomeButton();
            UpdateAutomateButton();
        }

        var automateCost = AttractionUtils.GetAutomateCost(entity.id.value);
        var configEntity = ConfigManager.GetConfigEntity(entity.id.value);
        if(GameServices.TutorialManager.IsEventDone("enough_gold_for_glevel") && !GameServices.TutorialManager.IsEventDone("enough_money_for_attendant") && PlayerUtils.HasCurrency("gold", automateCost))
        {
            TutorialBus.PublishGameEvent("enough_money_for_attendant");
            GameServices.TutorialManager.SetTutorialEventName("enough_money_for_attendant");
        }
        // The upgrade event waits until no popup is being presented, and the flag set below keeps
        // it from firing again.
        if(GameServices.TutorialManager.IsEventDone("money_to_buy_global") && !GameServices.TutorialManager.IsEventDone("enough_money_for_attupgrade") && !isUpgradeTutorialTriggered
            && Main.Instance.menuManager.GetPresentingPopup() == null && PlayerUtils.HasCurrency("gold", configEntity.automateUpgradeCost.value))
        {
            TutorialBus.PublishGameEvent("enough_money_for_attupgrade");
            GameServices.TutorialManager.SetTutorialEventName("enough_money_for_attupgrade");
            isUpgradeTutorialTriggered = true;
        }
    }

    /// <summary>
    /// Flags the entity for currency collection only once, until the flag is cleared elsewhere, and
    /// counts each flag set as a collect tap in the session data.
    /// </summary>
    private void CollectCurrency(GameEntity e)
    {
        if (e.hasCurrencyStorage && !e.isCollectCurrency)
        {
            e.isCollectCurrency = true;
            SessionUtils.data.collect_tap++;
        }
    }
}
