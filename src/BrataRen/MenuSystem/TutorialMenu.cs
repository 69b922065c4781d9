/*
 * Steps through an array of tutorial sprites on one image. OnBeforeAppear resets to the first
 * page, and the next and previous buttons move the index. EnableTutorial shows the sprite and
 * hides whichever arrow would leave the range. Pressing next past the last page, or pressing
 * close, closes the menu.
 */
using UnityEngine;
using BrataRen.MenuSystem;
using UnityEngine.UI;

namespace BrataRen.MenuSystem
{
    public class TutorialMenu : Menu
    {
        [SerializeField] Button previous;
        [SerializeField] Button next;
        [SerializeField] Button close;

        [SerializeField] Image tutorialImage;
        [SerializeField] Sprite[] tutorials;

        int tutorialStep;

        void Start()
        {
            next.onClick.AddListener(OnClickNextButton);
            previous.onClick.AddListener(OnClickPreviousButton);
            close.onClick.AddListener(OnClickCloseButton);
        }

        private void OnDestroy()
        {
            next.onClick.RemoveAllListeners();
            close.onClick.RemoveAllListeners();
        }

        void OnClickPreviousButton()
        {
            if(tutorialStep > 0)
                tutorialStep--;
            EnableTutorial(tutorialStep);
        }

        void OnClickNextButton()
        {
            // The index advances before the check. With three sprites, pressing next on step 2
            // makes it 3, which is out of range, so the menu closes.
            tutorialStep++;
            if (tutorialStep < tutorials.Length)
                EnableTutorial(tutorialStep);
            else
                menuManager.Close<TutorialMenu>();
        }

        void OnClickCloseButton()
        {
            menuManager.Close<TutorialMenu>();
        }

		protected override void OnBeforeAppear()
		{
			base.OnBeforeAppear();
			tutorialStep = 0;
			EnableTutorial(tutorialStep);
		}

		void EnableTutorial(int step)
        {
            // These guards keep an empty array, or an index past the end, from touching the image
            // or the arrows.
            if (tutorials.Length == 0)
                return;
            if (step >= tutorials.Length)
                return;

            previous.gameObject.SetActive(step != 0);
            next.gameObject.SetActive(step != (tutorials.Length - 1));

            tutorialImage.sprite = tutorials[step];
        }
    }
}
