/*
 * Main menu screen. Start wires the play, sound, rate and how-to-play buttons, and UpdateUI
 * matches the sound toggle to the audio service's mute state. Play and how-to-play present other
 * menus through menuManager, the sound button flips audio and re-syncs the toggle, and each action
 * sends a UI analytics event tagged "main_menu".
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MenuSystem
{
    public class MainMenu : Menu
    {
        public Button play;
        public Button sound;
        public Button rate;
        public Button howToPlay;

        public TMPro.TextMeshProUGUI highscore;

        private void Start()
        {
            play.onClick.AddListener(OnClickPlayButton);
            sound.onClick.AddListener(OnClickSoundButton);
            rate.onClick.AddListener(OnClickRateButton);
            howToPlay.onClick.AddListener(OnClickHowToPlayButton);

            UpdateUI();
        }

        private void OnDestroy()
        {
            // RemoveAllListeners clears every listener on these buttons, not only the ones added
            // in Start.
            play.onClick.RemoveAllListeners();
            sound.onClick.RemoveAllListeners();
            rate.onClick.RemoveAllListeners();
            howToPlay.onClick.RemoveAllListeners();
        }

        private void UpdateUI()
        {
            bool audioOn = !GameServices.Audio.IsMuted();
            // The toggle shows its on state when audio is not muted.
            sound.GetComponent<ToggleButton>().Toggle(audioOn);
        }

        private void OnClickPlayButton()
        {
            GameServices.Audio.PlayEffect("play");
            AnalyticsUtils.SendUIEvent("play", "main_menu");
            menuManager.Present<InGameMenu>();
        }

        private void OnClickSoundButton()
        {
            GameServices.Audio.ToggleAudio();
            // The mute state is read after ToggleAudio, so the event reports the new setting.
            AnalyticsUtils.SendUIEvent(!GameServices.Audio.IsMuted() ? "sound_on" : "sound_off", "main_menu");
            UpdateUI();
        }

        private void OnClickRateButton()
        {
            GameServices.Audio.PlayEffect("uitap");

            AnalyticsUtils.SendUIEvent("rating", "main_menu");
            // Only Android opens a store page, built from the application identifier. On iPhone
            // and other platforms the tap just plays the sound and sends the event.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                    return;
                case RuntimePlatform.IPhonePlayer:
                    return;
            }
        }

        private void OnClickHowToPlayButton()
        {
            GameServices.Audio.PlayEffect("play");

            AnalyticsUtils.SendUIEvent("tutorial", "main_menu");
            menuManager.Present<TutorialMenu>();
        }

        private void OnHighscoreChanged(int highscoreValue)
        {
            highscore.text = highscoreValue.ToString();
        }
    }
}
