using UnityEngine;
using UnityEngine.UI;

public class SetCanvasBounds : MonoBehaviour
{
    private RectTransform canvas;

    // Reference to the RectTransform of the game screen
    public RectTransform panel;
    // Store the device's current screen area so we can tell when that changes
    private Rect lastSafeArea = new Rect(0, 0, 0, 0);

    // Gets the device's current screen area
    private Rect GetSafeArea()
    {
        // Covers the whole screen from the origin, so the panel anchors become (0,0)-(1,1).
        float minX = 0;
        float minY = 0;
        float width = Screen.width;
        float height = Screen.height;

        return new Rect(minX, minY, width, height);
    }

    private void Start()
    {
        canvas = GetComponent<RectTransform>();
        // On a narrower device the size grows by referenceAspect/deviceAspect to keep the reference
        // width visible. For 1080x1920 on 1080x2340, size 5 becomes about 6.09. It never shrinks.
        float referenceAspect = GetComponent<CanvasScaler>().referenceResolution.x / GetComponent<CanvasScaler>().referenceResolution.y;
        float deviceAspect = (float)Screen.width / Screen.height;
        Debug.Log(referenceAspect + " " + deviceAspect);
        Debug.Log(Camera.main.orthographicSize * referenceAspect / deviceAspect);
        Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize * referenceAspect / deviceAspect,Camera.main.orthographicSize);

    }

    // Applies the screen area to the game screen's RectTransform
    private void ApplySafeArea(Rect area)
    {
        Vector2 minAnchor = area.position;
        Vector2 maxAnchor = area.position + area.size;

        // Pixel rect to normalized anchors; a full 1080x1920 rect maps to 0..1.
        minAnchor.x /= Screen.width;
        minAnchor.y /= Screen.height;
        maxAnchor.x /= Screen.width;
        maxAnchor.y /= Screen.height;

        panel.anchorMin = minAnchor;
        panel.anchorMax = maxAnchor;

        lastSafeArea = area;
    }

    // Every frame
    void Update()
    {
        Rect safeArea = GetSafeArea();

        // See if the device's screen area has changed
        if (safeArea != lastSafeArea)
        {
            // Apply the new screen area to the panel
            ApplySafeArea(safeArea);
        }
    }
}
