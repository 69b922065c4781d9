/// <summary>
/// Groups the game's fixed strings and numbers into nested static classes, one per concern:
/// analytics events and data keys, save keys, event and button labels, screens, UI bind keys,
/// challenge names, product ids, powerup ids, asset paths and TextMesh Pro sprite tags. Every
/// member is const, so its value is copied into each place that uses it at compile time. Several
/// strings recur across classes, so a constant from one class can compare equal to one from
/// another, and a few values are prefixes of others, which matters wherever keys are matched by
/// their start.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Attendant ids numbered 1 to 7; ResourceKeys holds constants with the same ATTENDANT_n names
    /// for the prefab paths, so the enclosing class name is what tells the two apart.
    /// </summary>
    public static class ATTENDANTS
    {
        public const string ATTENDANT_1 = "attendant1";
        public const string ATTENDANT_2 = "attendant2";
        public const string ATTENDANT_3 = "attendant3";
        public const string ATTENDANT_4 = "attendant4";
        public const string ATTENDANT_5 = "attendant5";
        public const string ATTENDANT_6 = "attendant6";
        public const string ATTENDANT_7 = "attendant7";
    }

    /// <summary>
    /// Event names and the keys of the data sent with them; both groups are plain strings in one
    /// class, so nothing separates an event name from a data key but the constant chosen.
    /// </summary>
    public static class Analytics
    {
        //Events
        public const string START = "start";
        public const string RESTART = "restart";
        public const string ENDGAME = "endgame";
        public const string TUTORIAL_FUNNEL = "tutorial_funnel";
        public const string REWARDED_FUNNEL = "rewarded_funnel";
        public const string STORE_FUNNEL = "store_funnel";
        /// <summary>
        /// Same string as DBKeys.HIGH_SCORE, although here it names an event and there a stored
        /// key.
        /// </summary>
        public const string HIGHSCORE = "highscore";
        public const string UI = "ui";

        //Event Data Keys
        public const string TYPE = "type";
        public const string SCREEN = "screen";
        public const string MS_TIMESTAMP = "ms_timestamp";
        public const string STEP = "step";
        public const string NAME = "name";
        /// <summary>
        /// Holds "type" just like TYPE, so data written under STEP_TYPE or TYPE ends up under the
        /// one key.
        /// </summary>
        public const string STEP_TYPE = "type";
        public const string TRANSITION_EVENT = "transition_event";
        /// <summary>
        /// Same "duration" string as DBKeys.DURATION_KEY.
        /// </summary>
        public const string DURATION = "duration";
        public const string ECON_SPEND = "econ_spend";
        public const string ECON_EARN = "econ_earn";
        /// <summary>
        /// Same "prestige" string as ChallengePrefix.CHALLENGE_5.
        /// </summary>
        public const string PRESTIGE = "prestige";
        public const string CHALLENGE = "challenge";
        public const string OFFER = "offer";
    }

    /// <summary>
    /// Booster pack ids numbered 1 to 3; IAP.BOOSTER_PACK_1 to 3 carry the product ids for the same
    /// numbers, but with the suffixes starterpack, boosterpack and supportpack instead of numbers.
    /// </summary>
    public static class BoosterPacks
    {
        public const string BOOSTERPACK_1 = "booster_pack1";
        public const string BOOSTERPACK_2 = "booster_pack2";
        public const string BOOSTERPACK_3 = "booster_pack3";

    }

    #region ChallengePrefix

    /// <summary>
    /// Challenge name strings; only CHALLENGE_1 and CHALLENGE_2 end in an underscore, and
    /// CHALLENGE_1 "purchase_" is also the start of CHALLENGE_6 "purchase_ride", so a starts-with
    /// test for CHALLENGE_1 matches both.
    /// </summary>
    public static class ChallengePrefix
    {
        public const string CHALLENGE_1 = "purchase_";
        public const string CHALLENGE_2 = "income_upgrade_";
        /// <summary>
        /// Snake case "visitor_rush", while Powerups.VISITOR_RUSH is "visitorRush", so the two
        /// never compare equal.
        /// </summary>
        public const string CHALLENGE_3 = "visitor_rush";
        public const string CHALLENGE_4 = "boost_power_up";
        public const string CHALLENGE_5 = "prestige";
        public const string CHALLENGE_6 = "purchase_ride";
        public const string CHALLENGE_7 = "reach_gold";
        public const string CHALLENGE_8 = "reach_income_multiplier";
        public const string CHALLENGE_9 = "reach_time_multiplier";
    }

    #endregion

    #region DBKeys

    /// <summary>
    /// Keys for saved values; renaming one means data already saved under the old string is no
    /// longer found by it.
    /// </summary>
    public static class DBKeys
    {
        public const string SCORE = "score";
        public const string HIGH_SCORE = "highscore";
        public const string TUTORIAL_COMPLETED = "tutorial";
        public const string GAME_INDEX = "game_index";
        public const string TUTORIAL_INDEX = "tutorialindex";
        public const string TEMP_SCORE = "tempscore";
        public const string SAVE_GAME = "savegame";
        public const string SAVE_ANALYTICS = "saveanalytics";
        public const string DURATION_KEY = "duration";
    }

    #endregion

    #region Event

    /// <summary>
    /// Labels for game events, screens and buttons; NEWGAME and MIDGAME hold the short forms "newg"
    /// and "midg", and a comparison has to use those exact strings.
    /// </summary>
    public static class Event
    {
        public const string NEWGAME = "newg";
        public const string MIDGAME = "midg";
        public const string LOSE = "lose";
        public const string BACKGROUND = "background";
        public const string INTERSTITIAL = "interstitial";
        public const string REWARDED = "rewarded";
        public const string QUIT = "quit";
        public const string CLOSE = "close";
        public const string PLAY = "play";
        public const string RATING = "rating";
        public const string SOUND_ON = "sound_on";
        public const string SOUND_OFF = "sound_off";
        public const string MUSIC_ON = "music_on";
        public const string MUSIC_OFF = "music_off";

        //Screens
        public const string SETTINGS = "settings";
        /// <summary>
        /// Holds "pause", while Screen.PAUSE is "pause_menu"; likewise SETTINGS here is "settings"
        /// against Screen.SETTINGS "settings_menu", so the two sets are not interchangeable.
        /// </summary>
        public const string PAUSE = "pause";

        //Buttons
        public const string HOME = "home";
        /// <summary>
        /// Same "restart" string as Analytics.RESTART.
        /// </summary>
        public const string RESTART = "restart";
        public const string RESUME = "resume";
        public const string ABOUT = "about";

        public const string TUTORIAL = "tutorial";

        public const string RESTORE_PURCHASE = "restore_purchase";

        public const string BUY = "buy";

        public const string IAP = "iap";

        public const string SELL = "sell";

        public const string STORE_OPEN = "store_open";

        public const string ITEM_CLICKED = "item_clicked";
    }
    #endregion

    /// <summary>
    /// Gameplay numbers, perk type strings and currency names.
    /// </summary>
    public static class Game
    {
        public const float CLICK_BOOSTER = 0.2f;

        /// <summary>
        /// The first three perk types hold exactly the strings of GlobalUpgrades ENERGY_INCREASE,
        /// PERIOD_DECREASE and INCOME_INCREASE, so a perk type compares equal to the matching
        /// global upgrade id.
        /// </summary>
        public const string PERK_TYPE__ENERGY_UPGRADE = "energy_increase";
        public const string PERK_TYPE__PERIOD_UPGRADE = "global_period_decrease";
        public const string PERK_TYPE__INCOME_UPGRADE = "global_income_increase";
        public const string PERK_TYPE__INSTANT_AUTOMATE = "instant_automate";
        public const string PERK_TYPE__DIAMOND = "diamond";
        public const string PERK_TYPE__DIAMOND_PACK = "diamond_pack";
        /// <summary>
        /// PERK_TYPE__GOLD and CURRENCY_GOLD are both "gold", and PERK_TYPE__DIAMOND and
        /// CURRENCY_DIAMOND are both "diamond", so a currency name and a perk type can compare
        /// equal.
        /// </summary>
        public const string PERK_TYPE__GOLD = "gold";
        public const string PERK_TYPE__RIDE = "ride";
        public const string PERK_TYPE__NEXT_RIDE = "next_ride";
        public const string PERK_TYPE__SLOT = "slot";

        public const string CURRENCY_GOLD = "gold";
        public const string CURRENCY_DIAMOND = "diamond";

        //UTILITY
        public const string GOLD_PER_SECOND = "gps";

        public const int NUMBER_OF_PERKS = 2;
        public const int INITIAL_UNLOCKED_RIDES = 9;
    }

    /// <summary>
    /// Global upgrade ids; RIDE_PRODUCTION_INCREASE is the only one with no perk type of the same
    /// string in Game.
    /// </summary>
    public static class GlobalUpgrades
    {
        public const string ENERGY_INCREASE = "energy_increase";
        public const string PERIOD_DECREASE = "global_period_decrease";
        public const string INCOME_INCREASE = "global_income_increase";
        public const string RIDE_PRODUCTION_INCREASE = "ride_production_increase";
    }

    #region IAP
    /// <summary>
    /// Product ids in reverse-domain form; the suffixes do not follow the constant names, for
    /// example BOOSTER_PACK_3 ends in "supportpack".
    /// </summary>
    public static class IAP
    {
        public const string REMOVE_ADS = "com.idlepark.removeads";
        public const string BOOSTER_PACK_1 = "com.idlepark.starterpack";
        public const string BOOSTER_PACK_2 = "com.idlepark.boosterpack";
        public const string BOOSTER_PACK_3 = "com.idlepark.supportpack";
        public const string SMALL_DIAMOND = "com.idlepark.smalldiamond";
        public const string LARGE_DIAMOND = "com.idlepark.largediamond";
        public const string MASSIVE_DIAMOND = "com.idlepark.massivediamond";
    }
    #endregion

    #region Input
    public static class Input
    {
        /// <summary>
        /// Holds 0.2f, the same number as Game.CLICK_BOOSTER, but the two are separate constants
        /// and changing one leaves the other as it is.
        /// </summary>
        public const float DRAG_THRESHOLD = 0.2f;
    }
    #endregion

    #region Powerups
    /// <summary>
    /// Powerup ids in camel case, unlike the snake case strings used in most other classes here.
    /// </summary>
    public static class Powerups
    {
        public const string BOOST = "boostPowerup";
        public const string VISITOR_RUSH = "visitorRush";
        public const string FAST_FORWARD = "fastForward";
    }
    #endregion

    #region ResourceKeys

    /// <summary>
    /// Relative asset paths with no file extension: config data under Data/Config and prefabs under
    /// Prefabs.
    /// </summary>
    public static class ResourceKeys
    {
        public const string SLOTS_CONFIG = "Data/Config/slots";
        public const string ATTRACTIONS_CONFIG = "Data/Config/attractions";
        public const string ATTENDANTS_CONFIG = "Data/Config/attendants";
        public const string UPGRADE_BOOST_CONFIG = "Data/Config/upgradeBoost";
        public const string GLOBAL_UPGRADES_CONFIG = "Data/Config/globalUpgrade";
        public const string PERK_TIERS_CONFIG = "Data/Config/perkTiers";
        public const string PERKS_CONFIG = "Data/Config/perks";
        public const string PRESTIGE_CONFIG = "Data/Config/prestige";
        public const string LEVEL_CONFIG = "Data/Config/level";
        public const string CHALLENGE_CONFIG = "Data/Config/challenges";
        public const string ADS_CONFIG = "Data/Config/ads";
        public const string NOTIFICATION_TEXTS_CONFIG = "Data/Config/notificationTexts";
        public const string OFFLINE_GAIN_CONFIG = "Data/Config/offlineGain";
        public const string IDLE_CROWD = "Data/Config/idleCrowd";
        public const string POWERUPS = "Data/Config/powerups";
        public const string IAP_PRODUCTS = "Data/Config/iapProducts";

        public const string TEST_PREFAB = "Prefabs/Test";
        public const string RIDE_PREFAB = "Prefabs/Ride";
        public const string RIDE_CONSTRUCTION = "Prefabs/RideConstruction";
        public const string SLOT_PREFAB = "Prefabs/Slot";
        public const string GAME_BACKGROUND = "Prefabs/GameBackground";
        /// <summary>
        /// The only path ending in a slash, so appending a ride name to it directly yields a full
        /// path.
        /// </summary>
        public const string RIDES_FOLDER = "Prefabs/Rides/";
        public const string IDLE_CROWD_CHARACTER_1 = "Prefabs/IdleCrowd/Character1";
        public const string IDLE_CROWD_CHARACTER_2 = "Prefabs/IdleCrowd/Character2";
        public const string IDLE_CROWD_CHARACTER_3 = "Prefabs/IdleCrowd/Character3";
        public const string IDLE_CROWD_CHARACTER_4 = "Prefabs/IdleCrowd/Character4";
        public const string IDLE_CROWD_CHARACTER_5 = "Prefabs/IdleCrowd/Character5";

        /// <summary>
        /// Prefab paths for attendants 1 to 7, sharing the ATTENDANT_n names with the ATTENDANTS
        /// class, so code must qualify the name with ResourceKeys to get a path rather than an id.
        /// </summary>
        public const string ATTENDANT_1 = "Prefabs/Attendants/StandartAttendant";
        public const string ATTENDANT_2 = "Prefabs/Attendants/HotDogSeller";
        public const string ATTENDANT_3 = "Prefabs/Attendants/IcecreamSeller";
        public const string ATTENDANT_4 = "Prefabs/Attendants/LemonJuiceSeller";
        public const string ATTENDANT_5 = "Prefabs/Attendants/BalloonSeller";
        public const string ATTENDANT_6 = "Prefabs/Attendants/CottonSugarSeller";
        public const string ATTENDANT_7 = "Prefabs/Attendants/PotatoSeller";

    }
    #endregion

    #region Screen

    /// <summary>
    /// Screen names, each ending in _menu or _popup.
    /// </summary>
    public static class Screen
    {
        public const string MAIN = "main_menu";
        public const string SETTINGS = "settings_menu";
        public const string INGAME = "ingame_menu";
        public const string PAUSE = "pause_menu";
        public const string ENDGAME = "endgame_menu";
        public const string GENERIC = "generic_popup";
    }
    #endregion

    #region TMPSprite

    /// <summary>
    /// TextMesh Pro rich-text sprite tags; each public value is a complete &lt;sprite
    /// name="..."&gt; tag ready to drop into text, and the _DISABLED constants use the "gold-d" and
    /// "diamond-d" sprite names.
    /// </summary>
    public static class TMPSprite
    {
        private const string SPRITE_B = "<sprite name=\"";
        private const string SPRITE_E = "\">";

        public const string GOLD = "<sprite name=\"gold\">";
        public const string GOLD_DISABLED = "<sprite name=\"gold-d\">";
        public const string DIAMOND = "<sprite name=\"diamond\">";
        public const string DIAMOND_DISABLED = "<sprite name=\"diamond-d\">";
    }
    #endregion

    #region Tutorial

    /// <summary>
    /// Tutorial step count and two boost-hand times, with the tutorial time of 10 shorter than the
    /// normal time of 40.
    /// </summary>
    public static class Tutorial
    {
        public const int TUTORIAL_STEP_COUNT = 2;
        public const float BOOST_HAND_TUTORIAL_TIME = 10f;
        public const float BOOST_HAND_NORMAL_TIME = 40f;
    }
    #endregion

    #region UIBindKeys

    public static class UIBindKeys
    {
        /// <summary>
        /// Ends with a dot and is the start of CURRENCY_PER_INFO, so a currency name can be
        /// appended to it, and a starts-with test on CURRENCY also matches CURRENCY_PER_INFO.
        /// </summary>
        public const string CURRENCY = "currency.";
        public const string CURRENCY_PER_INFO = "currency.per_info";
        public const string BOOST_BUTTON = "boost_button";
        public const string OFFLINE_GAIN = "offline_gain";
        public const string UPDATE_ATTRACTION = "update_attraction";
        public const string UPDATE_XP = "update_xp";
        public const string BOOSTER_PACK_STATE = "booster_pack_state";
        public const string LEVEL_UP = "level_up";
        public const string CHALLENGE_PROGRESSION = "challenge_progression";
        public const string ATTENDANT_UPGRADED = "attendant_upgraded";
        /// <summary>
        /// The five GENERICPOPUP keys cover a popup's title, text, button text, button action and
        /// whether it can close.
        /// </summary>
        public const string GENERICPOPUP_TITLE = "genericpopup_title";
        public const string GENERICPOPUP_TEXT = "genericpopup_text";
        public const string GENERICPOPUP_BUTTONTEXT = "genericpopup_buttontext";
        public const string GENERICPOPUP_BUTTONACTION = "genericpopup_buttonaction";
        public const string GENERICPOPUP_CANCLOSE = "genericpopup_canclose";
    }
    #endregion
}
