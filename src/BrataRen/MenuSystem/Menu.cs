/*
 * Base class for screens run by a MenuManager, which stores itself and the menu's
 * TransitionControllers through Initialize. OnWillAppear and OnWillDisappear start every
 * controller's transition and track them by hash code. When the last one reports back,
 * OnTransitionCompleted runs the matching did-appear or did-disappear step and then the caller's
 * callback. Subclasses react through the protected virtual hooks, which do nothing here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.MenuSystem {
    public abstract class Menu : MonoBehaviour {

        /// <summary>
        /// When set in the inspector, the menu moves to the last sibling on appear, so it draws
        /// above its siblings.
        /// </summary>
        [SerializeField]
        private bool isPopup = false;

        public bool IsPopup {
            get { return this.isPopup; }
        }

        /// <summary>
        /// Collected once in Initialize, including inactive children. Every appear or disappear
        /// runs a transition on each of them.
        /// </summary>
        protected TransitionController[] transitionControllers { get; private set; }

        protected MenuManager menuManager { get; private set; }

        private System.Action OnAppearCompleted;

        private System.Action OnDisappearCompleted;

        internal void Initialize(MenuManager menuManager) {
            this.menuManager = menuManager;
            this.transitionControllers = GetComponentsInChildren<TransitionController>(true);
        }

        internal void InitStartBeforeEnable() {
            InitBeforeEnable();
        }

        /// <summary>
        /// Hash codes of the transitions still running for the current appear or disappear. Each
        /// call builds a new list, and an entry is removed as its controller reports completion.
        /// </summary>
        List<int> transitionControllerCheckList;

        /// <summary>
        /// The GameObject is activated before the transitions start, so they run on an active
        /// object.
        /// </summary>
        internal void OnWillAppear(System.Action OnAppearCompleted = null) {
            this.OnAppearCompleted = OnAppearCompleted;
            OnBeforeAppear();
            this.gameObject.SetActive(true);
            if (IsPopup)
                transform.SetAsLastSibling();

            transitionControllerCheckList = new List<int>();
            foreach (TransitionController transitionController in transitionControllers) {
                int hashCode = transitionController.GetHashCode();
                transitionControllerCheckList.Add(hashCode);
                transitionController.Appear(() => {
                    OnTransitionCompleted(hashCode, true);
                });
            }
        }

        internal void OnWillDisappear(System.Action OnDisappearCompleted = null) {
            this.OnDisappearCompleted = OnDisappearCompleted;
            OnBeforeDisappear();

            transitionControllerCheckList = new List<int>();
            foreach (TransitionController transitionController in transitionControllers) {
                int hashCode = transitionController.GetHashCode();
                transitionControllerCheckList.Add(hashCode);
                transitionController.Disappear(() => {
                    OnTransitionCompleted(hashCode, false);
                });
            }
        }

        /// <summary>
        /// Acts only when the last tracked transition reports in. With no TransitionController in
        /// the children, the list stays empty and this never runs, so neither completion callback
        /// fires.
        /// </summary>
        private void OnTransitionCompleted(int hashCode, bool isAppear) {
            transitionControllerCheckList.Remove(hashCode);
            if (transitionControllerCheckList.Count == 0) {
                if (isAppear) {
                    OnDidAppear();
                    if (OnAppearCompleted != null)
                        OnAppearCompleted();
                } else {
                    OnDidDisappear();
                    if (OnDisappearCompleted != null)
                        OnDisappearCompleted();
                }
            }
        }


        internal void OnDidAppear() {
            OnAfterAppear();
        }

        /// <summary>
        /// The menu is hidden here, after every disappear transition has finished, not in
        /// OnWillDisappear.
        /// </summary>
        internal void OnDidDisappear() {
            this.gameObject.SetActive(false);
            OnAfterDisappear();
        }

        internal void OnWillBeOverlaid() {
            OnBeforeOverlay();
        }

        internal void OnIsOverlaid() {
            OnAfterOverlay();
        }

        internal void OnWillBeRevealed() {
            OnBeforeReveal();
        }

        internal void OnIsRevealed() {
            OnAfterReveal();
        }

        /// <summary>
        /// Always reports the back button as not handled.
        /// </summary>
        internal bool HandleBackButton() {
            return false;
        }

        protected virtual void InitBeforeEnable() {

        }

        protected virtual void OnBeforeAppear() {

        }

        protected virtual void OnAfterAppear() {

        }
        protected virtual void OnBeforeDisappear() {

        }

        protected virtual void OnAfterDisappear() {

        }

        protected virtual void OnBeforeOverlay() {

        }

        protected virtual void OnAfterOverlay() {

        }

        protected virtual void OnBeforeReveal() {

        }

        protected virtual void OnAfterReveal() {

        }
    }

}
