using System;

namespace BrataRen.Tutorial
{
    /// <summary>
    /// The game announces tutorial triggers here by event name; TutorialController listens and
    /// starts the steps of that event.
    /// </summary>
    public static class TutorialBus
    {
        public static event Action<string> OnGameEvent;

        public static void PublishGameEvent(string eventName)
        {
            if (OnGameEvent != null)
            {
                OnGameEvent(eventName);
            }
        }
    }
}
