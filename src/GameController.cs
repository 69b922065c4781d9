/*
 * MonoBehaviour that drives the game loop: Awake bumps a persisted game counter and wires touch
 * routing, Start builds and initializes the ordered Entitas systems and the store, and Update runs
 * the systems, then input, then a 30-second autosave. InputController is given GetInputType to
 * classify fingers, with controllers registered either by input type or by a predicate. Pause and
 * resume save the game, report session analytics and credit offline time from the saved date,
 * while OnDestroy tears the systems down and empties the shared game context.
 */
using UnityEngine;
using Entitas;
using System;
using System.Collections.Generic;
using Lean;
using BrataRen.Framework.Services.Database;
using BrataRen.Tutorial;
using BrataRen.Framework.Services.StoreSystem;
public class GameController : MonoBehaviour
{
    private InputController inputController;
    Systems systems;
    /// <summary>
    /// Unscaled seconds since the last save; reset by the autosave and on pause.
    /// </summary>
    private float saveTimer;

    public GameController()
    {
    }
    /// <summary>
    /// The camera controller is registered with a predicate rather than an InputType, so it can act
    /// independently of the slot and currency classification.
    /// </summary>
    void Awake()
    {
        IncrementGameIndex();
        inputController = new InputController(GetInputType);
        inputController.AddController(ShouldCameraInputControllerWork, new CameraInputController());
        inputController.AddController(InputType.PURCHASE_SLOT, new PurchaseSlotInputController());
        inputController.AddController(InputType.COLLECT_CURRENCY, new CollectCurrencyInputController());
    }

    /// <summary>
    /// Camera movement stays locked until the tutorial event "enough_money_for_attupgrade" is done,
    /// and even then ignores fingers over GUI.
    /// </summary>
    private bool ShouldCameraInputControllerWork(LeanFinger finger)
    {
        if (GameServices.TutorialManager.IsEventDone("enough_money_for_attupgrade"))
        {
            if (!finger.IsOverGui)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A finger over GUI passes through only while a tutorial popup is active and the finger lies
    /// inside its highlight. Currency collection wins over slot purchase: with a generator and a
    /// purchasable slot both under the finger, the first loop returns COLLECT_CURRENCY whatever
    /// their order in the list.
    /// </summary>
    private InputType GetInputType(LeanFinger finger)
    {
        if (finger.IsOverGui)
        {
            if (TutorialController.Instance.IsTutorialPopupActive())
            {
                if (!TutorialController.Instance.IsInsideHighlight(finger.ScreenPosition))
                {
                    return InputType.NONE;
                }
            }
            else
            {
                return InputType.NONE;
            }
        }

        List<GameEntity> entities = InputUtils.GetEntities(finger);
        foreach (GameEntity entity in entities)
        {
            if (entity.hasGenerateCurrency)
            {
                return InputType.COLLECT_CURRENCY;
            }
        }
        foreach (GameEntity entity in entities)
        {
            if (entity.isSlot && entity.isPurchasable)
            {
                return InputType.PURCHASE_SLOT;
            }
        }
        return InputType.NONE;
    }

    /// <summary>
    /// Reads with default 0, so the first launch stores 1; the cast to IWDataStore gives access to
    /// the three-argument SetInt.
    /// </summary>
    private void IncrementGameIndex()
    {
        int gameIndex = GameServices.DB.GetInt("game_index", 0);
        gameIndex++;

        ((IWDataStore)GameServices.DB).SetInt("game_index", gameIndex, true);
    }

    /// <summary>
    /// Systems are built in Start, after Awake has set up input, and the store is initialized
    /// through its concrete adapter type.
    /// </summary>
    void Start()
    {
        systems = CreateSystems();
        systems.Initialize();

        ((AndroidStoreAdapter)GameServices.Store).Init();
    }

    /// <summary>
    /// Systems run in the order added; DestroySystem is added last, so it runs after every other
    /// system each frame.
    /// </summary>
    private Systems CreateSystems()
    {
        Contexts contexts = Contexts.sharedInstance;
        var systems = new Feature("Systems");
        systems.Add(new InitializeGameSystem());
        systems.Add(new SlotSystem(contexts));
        systems.Add(new SlotViewSystem(contexts));
        systems.Add(new OfflineGainSystem(contexts));
        systems.Add(new ViewSystem(contexts));
        systems.Add(new PositionSystem(contexts));
        systems.Add(new ScaleSystem(contexts));
        systems.Add(new AngleSystem(contexts));
        systems.Add(new CalculateGlobalUpgradeSystem(contexts));
        systems.Add(new TimeSystem(contexts));
        systems.Add(new GenerateChallengeSystem(contexts));
        systems.Add(new GenerateDailyUpgradeSystem(contexts));
        systems.Add(new ClickBoostSystem(contexts));
        systems.Add(new VisitorRushSystem(contexts));
        systems.Add(new BoostPowerupSystem(contexts));
        systems.Add(new FastForwardSystem(contexts));
        systems.Add(new RideUpgradeSystem(contexts));
        systems.Add(new BoosterPackSystem(contexts));

        systems.Add(new CreateRideSystem(contexts));
        systems.Add(new AddSlotItemSystem(contexts));
        systems.Add(new GenerateCurrencySystem(contexts));
        systems.Add(new CollectCurrencySystem(contexts));
        systems.Add(new InstantAutomateSystem(contexts));
        systems.Add(new ChallengeSystem(contexts));
        systems.Add(new CompleteChallengeSystem(contexts));
        systems.Add(new PrestigeSystem(contexts));
        systems.Add(new IngameNotificationSystem(contexts));
        systems.Add(new IdleCrowdSystem(contexts));

        systems.Add(new DestroySystem(contexts));
        return systems;
    }
    void Update()
    {
        // Cleanup follows Execute, and input is processed after both, so input handlers see this
        // frame's system results.
        systems.Execute();
        systems.Cleanup();
        inputController.Update();
        saveTimer += Time.unscaledDeltaTime;
        // Unscaled time keeps the 30-second autosave interval independent of Time.timeScale.
        if (saveTimer > 30.0f)
        {
            GameServices.DataProvider.SaveGame();
            saveTimer = 0f;
        }
    }

    /// <summary>
    /// On pause: save, send the session end event, and arm canGainFromBackground. On resume, when
    /// armed: a "background" end type starts a new game index with zero duration, the end type
    /// becomes the start type, and offline time is the gap since saveDate, e.g. saved 12:00:00,
    /// resumed 12:05:00 gives 300 seconds.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            GameServices.DataProvider.SaveGame();
            SessionUtils.SessionData sessionData = SessionUtils.data;
            if (sessionData != null)
                AnalyticsUtils.SendEndEvent(sessionData.endGameType, sessionData.duration, sessionData.boost_tap, sessionData.collect_tap);
            saveTimer = 0;

            if (SessionUtils.data != null)
            {
                SessionUtils.data.canGainFromBackground = true;
            }
        }
        else
        {
            if (SessionUtils.data != null && SessionUtils.data.canGainFromBackground)
            {
                if (SessionUtils.data.endGameType.Equals("background"))
                {
                    IncrementGameIndex();
                    SessionUtils.data.duration = 0f;
                }

                SessionUtils.data.startGameType = SessionUtils.data.endGameType;
                SessionUtils.data.endGameType = "background";

                SaveData saveData = GameServices.DataProvider.LoadGame();
                if (saveData != null)
                {
                    double secondsPassed = (DateTime.Now - DateTime.Parse(saveData.saveDate)).TotalSeconds;
                    PlayerUtils.AddOfflineTime((float)secondsPassed);
                    // The flag is cleared only when a save was loaded, so offline time is credited
                    // once per pause.
                    SessionUtils.data.canGainFromBackground = false;
                }
            }
        }
    }

    void OnApplicationQuit()
    {
        GameServices.DataProvider.SaveGame();
    }

    /// <summary>
    /// Tearing down and clearing reactive systems before resetting the shared game context leaves
    /// Contexts.sharedInstance without this controller's entities when another controller starts.
    /// </summary>
    void OnDestroy()
    {
        inputController.OnDestroy();
        systems.TearDown();
        systems.ClearReactiveSystems();
        Contexts.sharedInstance.game.ClearComponentPools();
        Contexts.sharedInstance.game.Reset();
    }
}
