using System;
using System.Linq;
using Entitas;
using Newtonsoft.Json;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;

/// <summary>
/// Saves the park to the key-value store (GameServices.DB) and reads it back. Each section holds the
/// components InitializeGameSystem.LoadGame does not add again itself; views (which AddSlotItemSystem,
/// LoadGame and ViewSystem rebuild from config), command entities and entities flagged Destroy are
/// never saved.
/// </summary>
public class DataProvider : IProvider
{
    const string SAVE_CREATE_DATE = "savecreatedate";

    static readonly Type[] viewTypes = { typeof(ViewComponent), typeof(PositionComponent), typeof(PrefabComponent), typeof(ScaleComponent), typeof(AngleComponent) };

    public void Awake() { }

    public void Start() { }

    public void Destroy() { }

    public void SaveGame()
    {
        GameContext context = Contexts.sharedInstance.game;
        // Before the park is built or after Main.EndGame reset the context there is no player:
        // the last good save is kept.
        if (!context.isPlayer)
            return;

        SaveData save = new SaveData();
        save.saveDate = DateTime.Now.ToString("o");
        GameEntity player = context.playerEntity;
        save.SetData("player", player.ToDict(Kept(new[] { player }, typeof(GameComponent), typeof(PlayerComponent),
            typeof(ClickBoostCounterComponent), typeof(SelectedComponent), typeof(IdleInfoComponent))));
        save.SetData("visitorRushRewarded", Section(context, Live(GameMatcher.VisitorRush)));
        save.SetData("boostPowerupRewarded", Section(context, Live(GameMatcher.BoostPowerup)));
        save.SetData("fastForwardRewarded", Section(context, Live(GameMatcher.FastForward)));
        save.SetData("activateBoostPowerup", Section(context, Live(GameMatcher.ActivateBoostPowerup)));
        save.SetData("activateFastForward", Section(context, Live(GameMatcher.ActivateFastForward)));
        save.SetData("boosterPacks", Section(context, Live(GameMatcher.BoosterPacks)));
        save.SetData("challengeGenerator", Section(context, Live(GameMatcher.ChallengeGenerator)));
        save.SetData("perkGenerator", Section(context, Live(GameMatcher.PerkGenerator)));
        save.SetData("challenges", Section(context, Live(GameMatcher.Challenge)));
        save.SetData("newChallenges", Section(context, Live(GameMatcher.NewChallenge)));
        save.SetData("globalUpgradesPersistence", Section(context, Live(GameMatcher.GlobalUpgradePersistence)));
        save.SetData("globalUpgrades", Section(context, Live(GameMatcher.GlobalUpgrade)));
        save.SetData("dailyUpgradeGenerator", Section(context, Live(GameMatcher.DailyUpgradeGenerator)));
        save.SetData("dailyUpgrades", Section(context, Live(GameMatcher.DailyUpgrade)));
        save.SetData("rideConstruction", Section(context, GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.RideConstruction).NoneOf(GameMatcher.Destroy)));
        save.SetData("attractions", Section(context, GameMatcher.AllOf(GameMatcher.SlotItem).NoneOf(GameMatcher.RideConstruction, GameMatcher.Destroy),
            typeof(PeriodComponent), typeof(IncomeComponent)));
        save.SetData("slots", Section(context, Live(GameMatcher.Slot), typeof(SlotComponent), typeof(LockedComponent)));

        IWDataStore db = (IWDataStore)GameServices.DB;
        // The create date is written with the first save only and survives every later one.
        if (!GameServices.DB.HasKey(SAVE_CREATE_DATE))
            db.SetString(SAVE_CREATE_DATE, save.saveDate, false);
        db.SetString(Constants.DBKeys.SAVE_GAME, JsonConvert.SerializeObject(save), true);
    }

    /// <summary>
    /// Null when nothing was saved yet (a new game). Reads only, so it can also be used to peek at
    /// saveDate.
    /// </summary>
    public SaveData LoadGame()
    {
        string json = GameServices.DB.GetString(Constants.DBKeys.SAVE_GAME, null);
        if (string.IsNullOrEmpty(json))
            return null;
        // Dates inside the sections stay the strings the components hold.
        return JsonConvert.DeserializeObject<SaveData>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
    }

    /// <summary>
    /// Date of the first save in round-trip format, or null before any save.
    /// </summary>
    public string GetSaveCreateDate()
    {
        return GameServices.DB.GetString(SAVE_CREATE_DATE, null);
    }

    static IMatcher<GameEntity> Live(IMatcher<GameEntity> matcher)
    {
        return GameMatcher.AllOf(matcher).NoneOf(GameMatcher.Destroy);
    }

    static object Section(GameContext context, IMatcher<GameEntity> matcher, params Type[] readded)
    {
        IGroup<GameEntity> group = context.GetGroup(matcher);
        return group.ToList(Kept(group.GetEntities(), readded));
    }

    /// <summary>
    /// Every component type the entities hold, less views and what LoadGame adds again.
    /// </summary>
    static Type[] Kept(GameEntity[] entities, params Type[] readded)
    {
        return entities.SelectMany(e => e.GetComponents()).Select(c => c.GetType()).Distinct().Except(viewTypes).Except(readded).ToArray();
    }
}
