/*
 * Drives the settings menu. Start subscribes each button to a handler, and UpdateUI redraws the
 * sound and notification toggles from GameServices state; each toggle handler therefore flips the
 * service first and then calls UpdateUI. The other buttons open a store page or a prefilled mail
 * draft, present the credits or remove-ads menu, or close this menu, and each sends a UI analytics
 * event tagged with the class name. Restoring purchases shows a progress popup, fetches the
 * product list first if the store has not done so yet, and finishes in RestorePurchases.
 */
using BrataRen.Framework.Services.StoreSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace BrataRen.MenuSystem
{
    public class SettingsMenu : Menu
    {
        public Button sound;
        public Image soundImage;
        public TextMeshProUGUI soundText;
		public Button rate;
		public Button contactUs;
		public Button credits;
		public Button notifications;
		public Image notificationImage;
		public TextMeshProUGUI notificationText;
		public Button restorePurchase;
        public Button removeAds;
		public Button close;

		public Sprite activeToggle;
		public Sprite disableToggle;

		private void Start()
        {
            sound.onClick.AddListener(OnClickSoundButton);
            rate.onClick.AddListener(OnClickRateButton);
            contactUs.onClick.AddListener(OnContactUsButton);
            credits.onClick.AddListener(OnCreditsButton);
            notifications.onClick.AddListener(OnNotificationButton);
            removeAds.onClick.AddListener(OnRemoveAdsButton);
            close.onClick.AddListener(OnCloseButton);
            restorePurchase.onClick.AddListener(OnRestorePurchaseButton);

			// The restore button is hidden at start, even though its listener is attached above.
			restorePurchase.gameObject.SetActive(false);

            UpdateUI();
        }

		protected override void OnBeforeAppear()
		{
			base.OnBeforeAppear();
		}

		private void OnDestroy()
        {
            sound.onClick.RemoveAllListeners();
            rate.onClick.RemoveAllListeners();
        }

        void UpdateUI()
        {
			// A toggle shows the active sprite and ON when its feature is on; sound counts as on
			// when the audio service is not muted.
			soundImage.sprite = !GameServices.Audio.IsMuted() ? activeToggle : disableToggle;
            soundText.text = !GameServices.Audio.IsMuted() ? "ON" : "OFF";

			notificationImage.sprite = GameServices.Notification.isEnabled ? activeToggle : disableToggle;
			notificationText.text = GameServices.Notification.isEnabled ? "ON" : "OFF";
        }

        void OnClickSoundButton()
        {
            GameServices.Audio.ToggleAudio();
			AnalyticsUtils.SendUIEvent(!GameServices.Audio.IsMuted() ? "sound_on" : "sound_off", GetType().Name);
			UpdateUI();
        }

		void OnClickRateButton()
        {
			GameServices.Audio.PlayEffect("uitap");
			AnalyticsUtils.SendUIEvent("rating", GetType().Name);
            // Only Android and iPhone builds open a store page; on any other platform the button
            // just plays the tap sound and sends the event.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                    break;
                case RuntimePlatform.IPhonePlayer:
                    Application.OpenURL("https://itunes.apple.com/us/app/idle-park/idAPP_STORE_ID?ls=1&mt=8");
                    break;
            }
        }

		void OnContactUsButton()
        {
			GameServices.Audio.PlayEffect("uitap");
			AnalyticsUtils.SendUIEvent("contact_us", GetType().Name);
            string subject = "IdlePark!%20Support";
            string body = "User%20ID:%20" + GameServices.User.GetUserID() + WWW.EscapeURL("\n")
                                                            + "Version:%20" + AppSettings.version + "(" + AppSettings.buildNumber + ")"
                                                            + WWW.EscapeURL("\n\n")
                                                            + "Type%20your%20message%20here:"
                                                            + WWW.EscapeURL("\n\n");

            Application.OpenURL("mailto:support@studio.example?subject=" + subject + "&body=" + body);
        }

        void OnCreditsButton()
        {
			AnalyticsUtils.SendUIEvent("credits", GetType().Name);
			menuManager.Present<CreditsMenu>();
        }

		void OnNotificationButton()
		{
			// The event name is chosen from the state before the flip, so turning notifications on
			// from off sends notification_on.
			AnalyticsUtils.SendUIEvent(!GameServices.Notification.isEnabled ? "notification_on" : "notification_off", GetType().Name);
			GameServices.Notification.isEnabled = !GameServices.Notification.isEnabled;
			UpdateUI();
		}

		void OnRemoveAdsButton()
        {
            menuManager.Present<RemoveAdsMenu>();
			AnalyticsUtils.SendUIEvent("remove_ads", GetType().Name);
		}

        void OnCloseButton()
        {
            menuManager.Close<SettingsMenu>();
			AnalyticsUtils.SendUIEvent("close", GetType().Name);
		}

		public void OnRestorePurchaseButton()
		{
			AnalyticsUtils.SendUIEvent("restore_purchase", GetType().Name);
			UIUtils.ShowGenericPopup("Info", "Transaction in Progress", "Ok", null, false);
			// Restoring needs the product catalogue. If it is not loaded yet, the fetch runs
			// first, and a failed fetch ends with an error popup instead of a restore attempt.
			if (GameServices.Store.didFetchProducts)
				GameServices.Store.RestorePurchases(RestorePurchases);
			else
				GameServices.Store.FetchProducts((success) =>
				{
					if (success)
						GameServices.Store.RestorePurchases(RestorePurchases);
					else
						UIUtils.ShowGenericPopup("Restore purchases", "Could not fetch data from store.", "Ok");
				});
			UpdateUI();
		}

		/// <summary>
		/// Store callback for the restore. On success the returned products are passed to
		/// StoreManager.RestorePurchases before the success popup is shown; otherwise a failure
		/// popup is shown.
		/// </summary>
		private void RestorePurchases(bool success, Product[] products)
		{
			if (success)
			{
				GameServices.GetService<StoreManager>().RestorePurchases(products);
				UIUtils.ShowGenericPopup("Restore purchases", "Restore purchases successful!", "Ok");
			}
			else
				UIUtils.ShowGenericPopup("Restore purchases", "Restore purchases failed!", "Ok");
		}
	}
}
