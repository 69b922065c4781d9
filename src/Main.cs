/*
 * Entry MonoBehaviour. Awake stores the static instance, initializes services, sets 60 fps and
 * multitouch, and initializes the ad manager. Start registers pooled prefabs, presents the splash
 * screen, creates the "Game" object with a GameController, presents the in-game menu, shows the
 * banner and reports launch. EndGame destroys the game object and, when quitting, sends the end
 * analytics and presents the main menu.
 */
using UnityEngine;
using BrataRen.MenuSystem;
using BrataRen.Tutorial;

public class Main : MonoBehaviour {
    public MenuManager menuManager;
    public GameObject game;
    GameController gameController;
    /// <summary>
    /// Null until Awake runs; a later Main replaces it.
    /// </summary>
    private static Main instance;

    public static Main Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        // Services must exist before AdManager.Initialize, which uses GameServices.Advertising.
        GameServices.Initialize();
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = true;
        GameServices.AdManager.Initialize();
    }
    
    public void Start() {
        // Registers the prefab names that ViewSystem asks the pool for; each name is used both as
        // key and as load path.
        InitializeObjectPool();
        menuManager.Present<SplashScreen>(false);
        game = new GameObject("Game");
        gameController = game.AddComponent<GameController>();
        menuManager.Present<InGameMenu>(false);

        // The ad manager skips the banner if remove-ads is owned.
        GameServices.AdManager.ShowBanner();
        AdjustEventUtils.OnLaunch();
    }

    /// <summary>
    /// The game object is destroyed in both cases, but a non-quit end presents nothing; quitting
    /// needs SessionUtils.data to be set.
    /// </summary>
    public void EndGame(bool isQuit)
    {
        DestroyGame();
        
        if(isQuit)
        {
            AnalyticsUtils.SendEndEvent("quit", SessionUtils.data.duration, SessionUtils.data.boost_tap, SessionUtils.data.collect_tap);
            menuManager.Present<MainMenu>(false);
        }
    }

    void DestroyGame() {
        // Unity destroys the object at the end of the frame; the game field still holds the
        // reference.
        Destroy(game);
    }

    void InitializeObjectPool() {
        ObjectPool.GetInstance().Init(transform);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Test", "Prefabs/Test", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Ride", "Prefabs/Ride", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/RideConstruction", "Prefabs/RideConstruction", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Slot", "Prefabs/Slot", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/GameBackground", "Prefabs/GameBackground", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/IdleCrowd/Character1", "Prefabs/IdleCrowd/Character1", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/IdleCrowd/Character2", "Prefabs/IdleCrowd/Character2", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/IdleCrowd/Character3", "Prefabs/IdleCrowd/Character3", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/IdleCrowd/Character4", "Prefabs/IdleCrowd/Character4", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/IdleCrowd/Character5", "Prefabs/IdleCrowd/Character5", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/IdleCrowd/Character5", "Prefabs/IdleCrowd/Character5", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Attendants/StandartAttendant", "Prefabs/Attendants/StandartAttendant", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Attendants/HotDogSeller", "Prefabs/Attendants/HotDogSeller", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Attendants/IcecreamSeller", "Prefabs/Attendants/IcecreamSeller", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Attendants/LemonJuiceSeller", "Prefabs/Attendants/LemonJuiceSeller", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Attendants/BalloonSeller", "Prefabs/Attendants/BalloonSeller", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Attendants/CottonSugarSeller", "Prefabs/Attendants/CottonSugarSeller", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Attendants/PotatoSeller", "Prefabs/Attendants/PotatoSeller", 5);
    }
}
