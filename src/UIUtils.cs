/*
 * Pushes game state to the UI by writing named keys on UIBind: currency balances, the idle-income
 * text, an XP refresh signal, and the generic popup's fields before presenting it. It also formats
 * durations as clock text and spawns floating text for upgrades and boosts.
 */
using System;
using Entitas;
using BrataRen.MenuSystem;
using TMPro;
using UnityEngine;


public static class UIUtils
{
    /// <summary>
    /// A type with no entry is shown as 0 rather than skipped, so the key is always written.
    /// </summary>
    public static void UpdateCurrencyUI(string type)
    {
        GameEntity player = Contexts.sharedInstance.game.playerEntity;
        var dict = player.currencyStorage.currencies;
        if (dict.ContainsKey(type))
        {
            UIBind.Instance.Set("currency." + type, dict[type]);
        }
        else
        {
            UIBind.Instance.Set("currency." + type, 0);
        }
    }

    public static void UpdateIdleInfo()
    {
        double val = PlayerUtils.CalculateIdleInfo();
        // Current income per second from PlayerUtils, minified and suffixed with "/s".
        UIBind.Instance.Set("currency.per_info", $"{CurrencyUtils.Minify(val)}/s");
    }

    public static void UpdateXpUI()
    {
        UIBind.Instance.Set("update_xp", 0);
    }

    /// <summary>
    /// All five keys are written before Present, so the popup reads this call's values. Null button
    /// text and action are written too, replacing any earlier ones.
    /// </summary>
    public static void ShowGenericPopup(string title, string text, string buttonText = null, Action onButtonClick = null, bool canClose = true)
    {
        UIBind.Instance.Set("genericpopup_title", title);
        UIBind.Instance.Set("genericpopup_text", text);
        UIBind.Instance.Set("genericpopup_buttontext", buttonText);
        UIBind.Instance.Set("genericpopup_buttonaction", onButtonClick);
        UIBind.Instance.Set("genericpopup_canclose", canClose);
        Main.Instance.menuManager.Present<GenericPopup>(false);
    }

    public static string FormatTime(float seconds)
    {
        return FormatTime(TimeSpan.FromSeconds(seconds));
    }

    /// <summary>
    /// TimeSpan.Hours excludes whole days, so 25 hours shows as "1:00:00". Under an hour the result
    /// is mm:ss, for example 75 seconds gives "01:15".
    /// </summary>
    public static string FormatTime(TimeSpan timeSpan)
    {
        string format = string.Empty;
        if (timeSpan.Hours > 0)
        {
            format += string.Format("{0:D1}:", timeSpan.Hours);
            format += string.Format("{0:D2}:", timeSpan.Minutes);
            format += string.Format("{0:D2}", timeSpan.Seconds);
        }
        else
        {
            format += string.Format("{0:D2}:", timeSpan.Minutes);
            format += string.Format("{0:D2}", timeSpan.Seconds);
        }
        return format;
    }

    /// <summary>
    /// Seconds are dropped: 3700 seconds gives "1h01m" and 90 seconds gives "01m". Like FormatTime,
    /// whole days are not shown.
    /// </summary>
    public static string FormatTimeLite(TimeSpan timeSpan)
    {
        string format = string.Empty;
        if (timeSpan.Hours > 0)
        {
            format += string.Format("{0:D1}h", timeSpan.Hours);
            format += string.Format("{0:D2}m", timeSpan.Minutes);
        }
        else
        {
            format += string.Format("{0:D2}m", timeSpan.Minutes);
        }
        return format;
    }

    public static void ShowUpgradeFloatingText(string text, Vector3 position)
    {
        FloatingText.Instance.Create(text, null, position, 1.4f, 120, 1.3f, null, null, 40);
    }

    /// <summary>
    /// Same call as the upgrade text except for the 1.4f in place of 1.3f and 50 in place of 40.
    /// </summary>
    public static void ShowBoostFloatingText(string text, Vector3 position)
    {
        FloatingText.Instance.Create(text, null, position, 1.4f, 120, 1.4f, null, null, 50);
    }
}
