/*
 * Shows the end-of-game screen, whose replay, home and how-to-play buttons each play a sound and
 * present another menu; UpdateUI runs before each appearance but has an empty body.
 */
using BrataRen.MenuSystem;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace BrataRen.MenuSystem
{
    public class EndGameMenu : Menu
    {
        public Button replay;
        public Button home;
        public Button howToPlay;
        public TextMeshProUGUI score;

        void Start()
        {
            replay.onClick.AddListener(OnClickReplayButton);
            home.onClick.AddListener(OnClickHomeButton);
            howToPlay.onClick.AddListener(OnClickHowToPlayButton);
        }

        void OnDestroy()
        {
            // Undoes the listeners added in Start.
            replay.onClick.RemoveAllListeners();
            home.onClick.RemoveAllListeners();
            howToPlay.onClick.RemoveAllListeners();
        }

        void UpdateUI()
        {

        }

        void OnClickReplayButton()
        {
            GameServices.Audio.PlayEffect("uitap");
            // Replay and tutorial send a UI analytics event tagged endgame_menu; home sends none.
            AnalyticsUtils.SendUIEvent("restart", "endgame_menu");
            menuManager.Present<InGameMenu>(false);
        }

        void OnClickHomeButton()
        {
            GameServices.Audio.PlayEffect("uitap");
            menuManager.Present<MainMenu>(false);
        }

        void OnClickHowToPlayButton()
        {
            // This button plays the play effect rather than uitap.
            GameServices.Audio.PlayEffect("play");
            AnalyticsUtils.SendUIEvent("tutorial", "endgame_menu");
            menuManager.Present<TutorialMenu>(false);
        }

        protected override void OnBeforeAppear()
        {
            base.OnBeforeAppear();
            UpdateUI();
        }
    }
}
