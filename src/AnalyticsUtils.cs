/*
 * Builds analytics events as string dictionaries and sends them through the analytics service
 * looked up from GameServices. InitalizeConstantEvents registers value providers with GA.config.
 * The player's currencies, idle income, network type and prestige and level data are read through
 * these providers, not fixed when they are registered. Each Send method takes its arguments as
 * given, converts any numbers to text with the default ToString, and calls TrackEvent once under a
 * fixed event name. GetNetworkConnectionType maps Unity's reachability state to one of three
 * labels and also serves as the payload provider for the connection type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BrataRen.Framework.Scripts.Features.Idle;

public static class AnalyticsUtils {
    /// <summary>
    /// Initalizes configurable events that added to every analytics event
    /// </summary>
    public static void InitalizeConstantEvents() {
        // Each provider is a delegate, so the value it returns is read when the delegate is
        // invoked, not when it is registered here.
        GA.config.AddToPayload("game_index", () => GameServices.DB.GetInt("game_index", 0).ToString());
        // PlayerUtils.GetCurrency is indexed by the same currency names that SendEconSpendEvent
        // and SendEconEarnEvent take as a parameter.
        GA.config.AddToPayload("gold", () => PlayerUtils.GetCurrency("gold").value.ToString());
        GA.config.AddToPayload("diamond", () => PlayerUtils.GetCurrency("diamond").value.ToString());
        GA.config.AddToPayload("gps", () => PlayerUtils.CalculateIdleInfo().ToString());
        // The method group is passed directly because it already has the string-returning shape
        // the other lambdas wrap.
        GA.config.AddToPayload("connection_type", GetNetworkConnectionType);
        // These three providers dereference Contexts.sharedInstance.game.playerEntity each time
        // they run, so the player entity must exist whenever the payload is built.
        GA.config.AddToPayload("prestige_level", () => Contexts.sharedInstance.game.playerEntity.prestige.count.ToString());
        GA.config.AddToPayload("current_worth", () => Contexts.sharedInstance.game.playerEntity.prestige.goldAmount.ToString());
        GA.config.AddToPayload("xp_level", () => Contexts.sharedInstance.game.playerEntity.level.value.ToString());
    }

    public static void SendUIEvent(string type, string screen) {
        // The screen name and action type are passed as given; the only fixed part is the event
        // name "ui".
        Dictionary<string, string> parameters = new Dictionary<string, string>() { { "type", type }, { "screen", screen } };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("ui", parameters);
    }

    public static void SendStartEvent(string type, double offlineGain) {
        // The offline gain is formatted with double.ToString and the current culture, so the
        // decimal separator can differ by device locale.
        Dictionary<string, string> parameters = new Dictionary<string, string>() { { "type", type }, { "offline_income", offlineGain.ToString() } };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("start", parameters);
    }

    /// <summary>
    /// The duration is a float and the tap counts are ints. All are formatted with ToString before
    /// being sent.
    /// </summary>
    public static void SendEndEvent(string type, float duration, int boostTap, int collectTap) {
        Dictionary<string, string> parameters = new Dictionary<string, string>() {
            { "type", type },
            { "duration", duration.ToString() },
            { "boost_tap", boostTap.ToString() },
            { "collect_tap", collectTap.ToString() }
        };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("endgame", parameters);
    }

    /// <summary>
    /// Every argument is already a string, so callers choose the number formatting for levels,
    /// times and amount.
    /// </summary>
    public static void SendEconSpendEvent(string currency, string type, string item, string itemLevel, string objectId, string objectLevel, string times, string amount) {
        Dictionary<string, string> parameters = new Dictionary<string, string>() {
            { "currency", currency },
            { "type", type },
            { "item", item },
            { "item_level", itemLevel },
            { "object_id", objectId },
            { "object_level", objectLevel },
            { "times", times },
            { "amount", amount }
        };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("econ_spend", parameters);
    }

    /// <summary>
    /// Same parameter names as the spend event minus the object fields, so the two events can be
    /// compared by currency, item and amount.
    /// </summary>
    public static void SendEconEarnEvent(string currency, string type, string item, string itemLevel, string amount) {
        Dictionary<string, string> parameters = new Dictionary<string, string>() {
            { "type", type },
            { "currency", currency },
            { "item", item },
            { "item_level", itemLevel },
            { "amount", amount }
        };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("econ_earn", parameters);
    }

    /// <summary>
    /// The optional perk arguments default to the literal text "null", so a missing perk is sent as
    /// that four-letter string, not as an absent value.
    /// </summary>
    public static void SendPrestigeEvent(string type, string diamonds, string goldGain, string offeredPerk1 = "null", string offeredPerk2 = "null", string selectedPerk = "null") {
        Dictionary<string, string> parameters = new Dictionary<string, string>() {
            { "type", type },
            { "diamonds", diamonds },
            { "gold_gain", goldGain },
            { "offered_perk1", offeredPerk1 },
            { "offered_perk2", offeredPerk2 },
            { "selected_perk", selectedPerk },
        };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("prestige", parameters);
    }

    public static void SendTutorialEvent(string stepName, string stepId, string tutorialType = "") {
        // "-1" is the step sent when the id contains no "Step" marker.
        string step = "-1";
        if (stepId.Contains("Step")) {
            // Only the first "Step" is removed and the rest is kept. For example, "Step12" gives
            // "12" and "IntroStep3" gives "Intro3".
            step = stepId.Remove(stepId.IndexOf("Step", StringComparison.Ordinal), "Step".Length);
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>() { { "name", stepName }, { "step", step }, { "type", tutorialType } };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("tutorial_funnel", parameters);
    }

    /// <summary>
    /// The count parameter is already text and defaults to "1" when the caller omits it.
    /// </summary>
    public static void SendRewardedEvent(string type, string state, string count = "1") {
        Dictionary<string, string> parameters = new Dictionary<string, string>() { { "type", type }, { "state", state }, { "rewarded_count", count } };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("rewarded_funnel", parameters);
    }

    public static void SendOfferEvent(string type, int timeLeft, string name) {
        // The remaining time is sent as the text form of the int, under the key "timeleft".
        Dictionary<string, string> parameters = new Dictionary<string, string>() { { "type", type }, { "timeleft", timeLeft.ToString() }, { "name", name } };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("offer", parameters);
    }

    public static void SendChallengeEvent(string type, string challenge_id, string challenge_index) {
        Dictionary<string, string> parameters = new Dictionary<string, string>() { { "type", type }, { "challenge_id", challenge_id }, { "challenge_index", challenge_index } };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("challenge", parameters);
    }

    /// <summary>
    /// When no item is given, the literal text "null" is sent as the item.
    /// </summary>
    public static void SendStoreFunnelEvent(string type, string item = "null") {
        Dictionary<string, string> parameters = new Dictionary<string, string>() { { "type", type }, { "item", item } };
        GameServices.GetService<BrataRen.Framework.Services.Analytics.IAnalytics>().TrackEvent("store_funnel", parameters);
    }

    public static string GetNetworkConnectionType() {
        // Any reachability value other than the two matched cases, including NotReachable, falls
        // to "not_connected".
        switch (Application.internetReachability) {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return "cellular";
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return "wifi";
            default:
                return "not_connected";
        }
    }
}
