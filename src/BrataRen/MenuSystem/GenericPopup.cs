/*
 * A reusable popup whose title, body text, button text, button action and closability are pushed
 * in through named UIBind keys. The popup does not set these values itself. Start registers one
 * setter per key and OnDestroy unregisters the same five, so values reach the popup only while it
 * exists. Null values are ignored for the text and closability keys, while a null button action
 * falls back to closing the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Entitas;

namespace BrataRen.MenuSystem
{
    public class GenericPopup : Menu
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI text;
        public TextMeshProUGUI buttonText;
        public Button button;
        public Button closeButton;

        void Start()
        {
            closeButton.onClick.AddListener(OnCloseButtonClicked);

            UIBind.Instance.Bind("genericpopup_title", SetTitle);
            UIBind.Instance.Bind("genericpopup_text", SetText);
            UIBind.Instance.Bind("genericpopup_buttontext", SetButtonText);
            UIBind.Instance.Bind("genericpopup_buttonaction", SetButtonAction);
            UIBind.Instance.Bind("genericpopup_canclose", SetClosable);
        }

        private void SetTitle(object t)
        {
            if (t != null)
            {
                title.text = t.ToString();
            }
        }

        private void SetText(object t)
        {
            if (t != null)
            {
                text.text = t.ToString();
            }
        }

        private void SetButtonText(object t)
        {
            if (t != null)
            {
                buttonText.text = t.ToString();
            }
        }

        private void SetButtonAction(object action)
        {
            // Removing old listeners first makes each new action replace the previous one instead
            // of stacking with it.
            button.onClick.RemoveAllListeners();

            if (action != null)
            {
                // A non-null value must be a UnityAction, or the cast throws.
                button.onClick.AddListener((UnityEngine.Events.UnityAction)action);
            }
            else
            {
                button.onClick.AddListener(OnCloseButtonClicked);
            }
        }

        private void SetClosable(object value)
        {
            if(value != null)
            {
                // The value must be a boxed bool; one flag shows or hides both buttons together.
                var canClose = (bool)value;
                button.gameObject.SetActive(canClose);
                closeButton.gameObject.SetActive(canClose);
            }
        }

        void OnDestroy()
        {
            closeButton.onClick.RemoveAllListeners();
            button.onClick.RemoveAllListeners();

            UIBind.Instance.Unbind("genericpopup_title", SetTitle);
            UIBind.Instance.Unbind("genericpopup_text", SetText);
            UIBind.Instance.Unbind("genericpopup_buttontext", SetButtonText);
            UIBind.Instance.Unbind("genericpopup_buttonaction", SetButtonAction);
            UIBind.Instance.Unbind("genericpopup_canclose", SetClosable);
        }

        private void OnCloseButtonClicked()
        {
            // Used by the close button and as the default button action.
            menuManager.Close<GenericPopup>();
        }

        protected override void OnBeforeAppear()
        {
            base.OnBeforeAppear();
        }
    }
}
