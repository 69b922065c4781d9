/// <summary>
/// String ids for effects such as a UI tap, game over or a new high score; NONE is the non-empty
/// string "none", and PLAY shares "play" with Constants.Event.PLAY.
/// </summary>
public static class Effect
{
    public const string NONE = "none";
    public const string UI_TAP = "uitap";
    public const string PLAY = "play";
    public const string NEW_HIGHSCORE = "newhighscore";
    public const string GAME_OVER = "gameover";
    public const string LEVEL_COMPLETED = "levelcompleted";
    public const string BLOCK_HIT = "blockhit";
    public const string REMOVE_BLOCK = "removeblock";
    public const string STAR_GAINED = "stargained";
}
