/*
 * Fires one-time milestone events to the analytics service, each recorded as a flag in the data
 * store so it is sent at most once per save. OnLaunch reads the save creation date and works out
 * the days since then. It checks the day 1, day 7 and day 30 milestones separately, and each one
 * fires only while the elapsed time is inside its one-day window. OnPurchase fires the
 * first-purchase event on the first call after the flag is cleared.
 */
using UnityEngine;
using System;
using BrataRen.Framework.Services.Database;

public static class AdjustEventUtils {
    #region Constants
    public const string EVENT__DAY_30 = "event_day_30";
    public const string EVENT__DAY_7 = "event_day_7";
    public const string EVENT__DAY_1 = "event_day_1";
    public const string EVENT__FIRST_PURCHASE = "event_first_purchase";
    public const string EVENT__REVENUE = "event_revenue";
    #endregion //Constants

    #region Logic
    public static void OnLaunch() {
        string saveCreateDate = GameServices.DataProvider.GetSaveCreateDate();
        // With no stored creation date, the current time is used, so the elapsed days are about
        // zero and no milestone can fire on this launch.
        DateTime createDate = (saveCreateDate == null) ? DateTime.Now : DateTime.Parse(saveCreateDate);

        double howmanyDaysPassed = (DateTime.Now - createDate).TotalDays;

        if (!GameServices.DB.GetBool(EVENT__DAY_1, false)) {
            // The window is half-open. A launch at 1.5 days fires the event, but if the first
            // launch after day 1 comes at 2.1 days, no event is sent and the flag stays unset.
            if (howmanyDaysPassed >= 1 && howmanyDaysPassed < 2) {
                GameServices.Analytics.TrackEvent(EVENT__DAY_1, null);
                ((IWDataStore)GameServices.DB).SetBool(EVENT__DAY_1, true, true);
            }
        }

        if (!GameServices.DB.GetBool(EVENT__DAY_7, false)) {
            if (howmanyDaysPassed >= 7 && howmanyDaysPassed < 8) {
                GameServices.Analytics.TrackEvent(EVENT__DAY_7, null);
                ((IWDataStore)GameServices.DB).SetBool(EVENT__DAY_7, true, true);
            }
        }

        if (!GameServices.DB.GetBool(EVENT__DAY_30, false)) {
            if (howmanyDaysPassed >= 30 && howmanyDaysPassed < 31) {
                GameServices.Analytics.TrackEvent(EVENT__DAY_30, null);
                ((IWDataStore)GameServices.DB).SetBool(EVENT__DAY_30, true, true);
            }
        }
    }

    public static void OnPurchase() {
        // The flag is stored in the same data store as the milestone flags and is read before any
        // event is sent.
        if (!GameServices.DB.GetBool(EVENT__FIRST_PURCHASE, false)) {
            GameServices.Analytics.TrackEvent(EVENT__FIRST_PURCHASE, null);
            ((IWDataStore)GameServices.DB).SetBool(EVENT__FIRST_PURCHASE, true, true);
        }
    }
    #endregion //Logic
}
