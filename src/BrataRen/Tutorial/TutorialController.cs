using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Services;
using BrataRen.MenuSystem;
using Entitas;
using UnityEngine;

namespace BrataRen.Tutorial
{
    /// <summary>
    /// Runs the guided tutorial in the scene. Each event published on TutorialBus that is not done
    /// waits its turn; its steps are shown on TutorialPopup one by one, PublishNextEvent moves on
    /// after the player did the highlighted action, and the popup closes after the event's last
    /// step.
    /// A step's target is "name" or "name/child/...": the first name is an entity id with a view
    /// (a world object) or an active object under the MenuManager, each later name an active
    /// object below the one before.
    /// </summary>
    public class TutorialController : MonoBehaviour
    {
        /// <summary>
        /// World targets are highlighted by a box of this many world units around their position.
        /// </summary>
        const float WORLD_HIGHLIGHT_SIZE = 2.5f;

        public static TutorialController Instance { get; private set; }

        /// <summary>
        /// Published events not done yet; the first one is running.
        /// </summary>
        private readonly List<string> queue = new List<string>();
        private bool showPending;
        private TutorialPopup popup;

        private TutorialManager Manager => GameServices.TutorialManager;
        private MenuManager Menus => Main.Instance.menuManager;

        void Awake()
        {
            Instance = this;
            TutorialBus.OnGameEvent += OnGameEvent;
        }

        void OnDestroy()
        {
            TutorialBus.OnGameEvent -= OnGameEvent;
        }

        void Update()
        {
            if (popup == null)
            {
                popup = Menus.GetComponentsInChildren<TutorialPopup>(true)[0];
            }
            // The next event waits while another popup is open (as the game's own triggers wait
            // for no popup), so its overlay never locks that popup.
            Menu top = Menus.GetPresentingPopup();
            if (Manager.GetCurrentTutorialStepData() == null && queue.Count > 0 && (top == null || top == popup))
            {
                if (!Manager.IsEventDone(queue[0]) && Manager.StartEvent(queue[0]))
                    showPending = true;
                else
                    queue.RemoveAt(0);
            }
            // A popup still playing its close transition is shown again only once it is hidden,
            // so the two transitions do not overlap.
            bool isPresented = Menus.GetAllActivePopupTypes().Contains(typeof(TutorialPopup));
            if (showPending && (isPresented || !popup.gameObject.activeSelf))
            {
                showPending = false;
                // Presenting again also brings it above a popup the step opened, such as the
                // ride purchase list.
                Menus.Present<TutorialPopup>();
            }
        }

        void OnGameEvent(string eventName)
        {
            if (!Manager.IsEventDone(eventName) && !queue.Contains(eventName))
                queue.Add(eventName);
        }

        /// <summary>
        /// Called after the player did what the step asked. Callers also call it when no step
        /// waits; then it does nothing.
        /// </summary>
        public void PublishNextEvent()
        {
            if (Manager.GetCurrentTutorialStepData() == null)
                return;
            if (Manager.NextStep())
            {
                showPending = true;
                return;
            }
            queue.RemoveAt(0);
            showPending = false;
            if (Menus.GetAllActivePopupTypes().Contains(typeof(TutorialPopup)))
            {
                Menus.Close<TutorialPopup>();
            }
        }

        public bool IsTutorialPopupActive()
        {
            return Menus.GetPresentingPopup() is TutorialPopup;
        }

        public bool IsInsideHighlight(Vector2 screenPosition)
        {
            Rect rect;
            return TryGetHighlight(out rect) && rect.Contains(screenPosition);
        }

        /// <summary>
        /// The screen rect around the current step's target; false while no step runs or its
        /// target is not on screen (then the tutorial blocks nothing).
        /// </summary>
        public bool TryGetHighlight(out Rect rect)
        {
            rect = new Rect();
            StepData step = Manager.GetCurrentTutorialStepData();
            GameObject target = step == null ? null : FindTarget(step.target);
            if (target == null)
                return false;

            RectTransform rectTransform = target.transform as RectTransform;
            if (rectTransform != null && target.GetComponentInParent<Canvas>() != null)
            {
                // UI: the canvas is screen space, so the position is in pixels and the local rect
                // only needs scaling.
                Rect local = rectTransform.rect;
                Vector3 scale = rectTransform.lossyScale;
                Vector3 position = rectTransform.position;
                rect = new Rect(position.x + local.x * scale.x, position.y + local.y * scale.y, local.width * scale.x, local.height * scale.y);
            }
            else
            {
                Vector3 half = new Vector3(WORLD_HIGHLIGHT_SIZE / 2, WORLD_HIGHLIGHT_SIZE / 2, 0);
                Vector3 min = Camera.main.WorldToScreenPoint(target.transform.position - half);
                Vector3 max = Camera.main.WorldToScreenPoint(target.transform.position + half);
                rect = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
            }
            return true;
        }

        GameObject FindTarget(string path)
        {
            string[] names = path.Split('/');
            GameEntity entity = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Id, GameMatcher.View)).GetEntities()
                .FirstOrDefault(e => e.id.value == names[0] && e.view.controller.gameObject.activeInHierarchy);
            GameObject found = entity != null ? entity.view.controller.gameObject : FindChild(Menus.gameObject, names[0]);
            for (int i = 1; i < names.Length && found != null; i++)
            {
                found = FindChild(found, names[i]);
            }
            return found;
        }

        static GameObject FindChild(GameObject parent, string name)
        {
            Transform child = parent.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name);
            return child == null ? null : child.gameObject;
        }
    }
}
