using BrataRen.Tutorial;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MenuSystem
{
    /// <summary>
    /// The tutorial step on screen: a full-screen overlay that blocks taps outside the highlight,
    /// the highlight frame around the step's target, and the step text. TutorialController
    /// presents and closes it.
    /// </summary>
    public class TutorialPopup : Menu
    {
        public Image overlay;
        public Image highlight;
        public TextMeshProUGUI text;

        void Awake()
        {
            overlay.gameObject.AddComponent<TutorialOverlay>();
            // Only the overlay takes raycasts; the frame and the text must not cover the target.
            highlight.raycastTarget = false;
            text.raycastTarget = false;
        }

        void Update()
        {
            RectTransform overlayTransform = overlay.GetComponent<RectTransform>();
            overlayTransform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            overlayTransform.sizeDelta = new Vector2(Screen.width, Screen.height);

            var step = GameServices.TutorialManager.GetCurrentTutorialStepData();
            text.text = step == null ? string.Empty : step.text;

            Rect rect;
            bool hasHighlight = TutorialController.Instance.TryGetHighlight(out rect);
            highlight.gameObject.SetActive(hasHighlight);
            if (hasHighlight)
            {
                RectTransform highlightTransform = highlight.GetComponent<RectTransform>();
                highlightTransform.position = new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0);
                highlightTransform.sizeDelta = new Vector2(rect.width, rect.height);
            }
        }
    }
}
