/// <summary>
/// Holds one instance of each context. sharedInstance is created on first read; assigning a new
/// Contexts replaces every context at once.
/// </summary>
public class Contexts {

    public static Contexts sharedInstance {
        get {
            if (_sharedInstance == null) {
                _sharedInstance = new Contexts();
            }

            return _sharedInstance;
        }
        set { _sharedInstance = value; }
    }

    static Contexts _sharedInstance;

    public ConfigContext config { get; set; }
    public GameContext game { get; set; }
    public PlayerContext player { get; set; }
    public UiContext ui { get; set; }

    public Contexts() {
        config = new ConfigContext();
        game = new GameContext();
        player = new PlayerContext();
        ui = new UiContext();
    }

    /// <summary>
    /// Destroys every entity of every context and restarts their creation indices; groups and
    /// their handlers stay.
    /// </summary>
    public void Reset() {
        config.Reset();
        game.Reset();
        player.Reset();
        ui.Reset();
    }
}
