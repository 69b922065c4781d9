using UnityEngine;
using TMPro;
using BrataRen.MenuSystem;

/// <summary>
/// Shows the time left on the running fast forward: its timer, which FastForwardSystem counts down
/// from the configured duration.
/// </summary>
public class FastForwardAnimationPopup : Menu {
    public TextMeshProUGUI countdownText;

    void Update() {
        GameContext context = Contexts.sharedInstance.game;

        ConfigEntity config = ConfigManager.GetConfigEntity("fastForward");
        // Example: a duration of 600 with 150 elapsed shows 450.
        float timer = context.fastForward.timer;
        countdownText.text = UIUtils.FormatTime(timer);
    }
}
