// Stands in for the Adjust attribution SDK that the game's AnalyticsService sends its Adjust events to.
// Nothing is sent anywhere: it records the event tokens it is given, in order.
using System.Collections.Generic;

public static class Adjust
{
    public static readonly List<string> TrackedEvents = new List<string>();

    public static void TrackEvent(string eventToken)
    {
        TrackedEvents.Add(eventToken);
    }
}
