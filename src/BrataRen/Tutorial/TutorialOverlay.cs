using UnityEngine;

namespace BrataRen.Tutorial
{
    /// <summary>
    /// On the tutorial popup's full-screen overlay image: the overlay takes raycasts only outside
    /// the highlight, so taps inside it reach the UI or world below. With no highlight it takes
    /// none.
    /// </summary>
    public class TutorialOverlay : MonoBehaviour, ICanvasRaycastFilter
    {
        public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            Rect rect;
            return TutorialController.Instance.TryGetHighlight(out rect) && !rect.Contains(screenPoint);
        }
    }
}
