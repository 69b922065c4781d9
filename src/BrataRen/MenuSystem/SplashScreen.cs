/*
 * Splash screen menu that holds a serialized logo reference and adds nothing beyond the base Menu
 * appearance.
 */
using BrataRen.MenuSystem;
using UnityEngine;

namespace BrataRen.MenuSystem
{
    public class SplashScreen : Menu
    {
        [SerializeField] RectTransform logo;

        protected override void OnAfterAppear()
        {
            base.OnAfterAppear();
        }
    }
}
