// Stand-in for the Lean Touch plug-in (old `namespace Lean`), written from its callers in src/.
// The host delivers one finger with Press/MoveTo/Release; the LeanTouch component in the scene raises the events in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lean {

    public class LeanFinger {
        public int Index;
        public Vector2 StartScreenPosition;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;

        /// <summary>True when the point falls on an active UI element that takes raycasts.</summary>
        public bool IsOverGui {
            get {
                var results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = ScreenPosition }, results);
                return results.Count > 0;
            }
        }
    }

    public class LeanTouch : MonoBehaviour {
        public static Action<LeanFinger> OnFingerDown;
        public static Action<LeanFinger> OnFingerSet;
        public static Action<LeanFinger> OnFingerUp;

        static LeanFinger finger;
        static Vector2 position;
        static bool down, released;

        public static void Press(Vector2 screenPos) {
            finger = null;
            position = screenPos;
            down = true;
            released = false;
        }

        public static void MoveTo(Vector2 screenPos) {
            position = screenPos;
        }

        public static void Release() {
            released = true;
        }

        void Update() {
            if (down) {
                down = false;
                finger = new LeanFinger { StartScreenPosition = position, LastScreenPosition = position, ScreenPosition = position };
                if (OnFingerDown != null) OnFingerDown(finger);
                if (OnFingerSet != null) OnFingerSet(finger);
            } else if (finger != null) {
                finger.LastScreenPosition = finger.ScreenPosition;
                finger.ScreenPosition = position;
                var f = finger;
                if (released) {
                    finger = null;
                    released = false;
                    if (OnFingerUp != null) OnFingerUp(f);
                } else if (OnFingerSet != null) {
                    OnFingerSet(f);
                }
            }
        }

        void OnDestroy() {
            finger = null;
            down = released = false;
        }
    }
}
