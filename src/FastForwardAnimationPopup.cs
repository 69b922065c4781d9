using UnityEngine;
using TMPro;
using BrataRen.MenuSystem;

/// <summary>
/// Shows the time left on the running fast forward, computed as the configured duration minus the
/// elapsed timer.
/// </summary>
public class FastForwardAnimationPopup : Menu {
    public TextMeshProUGUI countdownText;

    void Update() {
        GameContext context = Contexts.sharedInstance.game;

        ConfigEntity config = ConfigManager.GetConfigEntity("fastForward");
        // Example: a duration of 600 with 150 elapsed shows 450.
        float timer = config.powerUpConfig.duration - context.fastForward.timer;
        countdownText.text = UIUtils.FormatTime(timer);
    }
}
