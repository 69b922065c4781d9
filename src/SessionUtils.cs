/*
 * Holds per-session values in one static SessionData that stays null until InitSessionData
 * replaces it with a fresh default instance.
 */
using Entitas;

public static class SessionUtils
{
    public class SessionData
    {
        public float duration;
        public string startGameType = "newg";
        public string endGameType = "background";
        public int boost_tap;
        public int collect_tap;
        public bool canGainFromBackground;
    }
    public static SessionData data;

    public static void InitSessionData()
    {
        data = new SessionData();
    }
}
