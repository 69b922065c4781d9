/*
 * Spawns short-lived UI text. Create builds a TextMeshPro object under a canvas and styles it from
 * its arguments or from this asset's defaults. It then scales the text, optionally fades it and
 * raises it with LeanTween, and destroys it when the move ends. Instance lazily loads the shared
 * settings asset named FloatingText from Resources and caches it in a static field, so the
 * defaults come from that asset.
 */
using UnityEngine;
using TMPro;
using System;

[CreateAssetMenu()]
public class FloatingText : ScriptableObject
{

    private static FloatingText instance;
    [SerializeField]
    private TMP_FontAsset defaultFont;
    [SerializeField]
    private TMP_FontAsset defaultCJKFont;
    [SerializeField]
    private Vector2 defaultRectSize;
    [SerializeField]
    private Color defaultColor = Color.white;
    [SerializeField]
    private int defaultFontSize = 50;
    [SerializeField]
    private Vector3 defaultPosition = Vector3.zero;
    [SerializeField]
    private float defaultTranslation = 50F;

    public static FloatingText Instance
    {
        get
        {
            // The asset is loaded on first access; if no such asset exists, the field stays null
            // and every access tries the load again.
            if (instance == null)
            {
                instance = Resources.Load<FloatingText>("FloatingText");
            }
            return instance;
        }
    }

    /**
    * Creates pop-up text on the specified RectTransform position (or world position)
    **/
    public void Create(string textToShow, Vector3?popupRectPosition = null, Vector3? popupWorldPosition = null, float timeOnScreen = 1.0f, int? translation = null,
        float scaleFactor = 3.0f, Vector2? rectTransformSize = null, Color? fontColor = null, int fontSize = 40, TextAlignmentOptions alignment = TextAlignmentOptions.Center,
        TMP_FontAsset fontToUse = null, Transform parent = null, bool isCJK = false, bool fadeOut = false, bool setAsLastSibling = false)
    {
        GameObject container =
            new GameObject("tempTextGC", new System.Type[] { typeof(CanvasRenderer), typeof(TextMeshProUGUI) , typeof(CanvasGroup)});

        // Without a parent, an object tagged MainCanvas must exist. Local scale is reset
        // afterwards because reparenting keeps the world scale.
        container.transform.SetParent(parent ?? GameObject.FindGameObjectWithTag("MainCanvas").transform);
        container.transform.localScale = Vector3.one;

        // The first sibling draws behind the parent's other children, and the last sibling draws
        // over them.
        if (setAsLastSibling)
        {
            container.transform.SetAsLastSibling();
        }
        else
        {
            container.transform.SetAsFirstSibling();
        }

        container.GetComponent<RectTransform>().sizeDelta = rectTransformSize.HasValue ? rectTransformSize.Value : defaultRectSize;


        //If our text has a rect position specified, use that, the same applies for a world position, if non are specified use the default position specified on the scriptableObject
        if (popupRectPosition.HasValue)
        {
            container.GetComponent<RectTransform>().anchoredPosition3D = popupRectPosition.HasValue ? popupRectPosition.Value : defaultPosition;
        }
        else if (popupWorldPosition.HasValue)
        {
            container.transform.position = popupWorldPosition.HasValue ? popupWorldPosition.Value : defaultPosition;
        }
        else
        {
            container.GetComponent<RectTransform>().anchoredPosition3D = defaultPosition;
        }
            

        TextMeshProUGUI textMesh = container.GetComponent<TextMeshProUGUI>();

        // Font priority is the explicit font, then the CJK default when isCJK is set, then the
        // plain default.
        textMesh.font = fontToUse ?? (isCJK ? defaultCJKFont : defaultFont);
        textMesh.color = fontColor.HasValue ? fontColor.Value : defaultColor;
        textMesh.fontSize = fontSize;
        textMesh.fontSizeMax = 250.0f;
        textMesh.fontSizeMin = 14.0f;
        
        // Null or empty text still shows a visible placeholder.
        textMesh.text = String.IsNullOrEmpty(textToShow) ? "ERROR" : textToShow;

        textMesh.alignment = alignment;

        //Text shouldn't block future interactions, this may need to be true if you wish to disable interaction while text is displayed
        textMesh.raycastTarget = false;

        try
        {
            // Keeps a headroom of five tweens below LeanTween's limit. Near the limit the text is
            // destroyed at once and never shown.
            if (LeanTween.tweensRunning < LeanTween.maxSimulataneousTweens - 5)
            {
                LeanTween.scale(container, scaleFactor * Vector3.one, timeOnScreen);

                if (fadeOut)
                {
                    LeanTween.alphaCanvas(container.GetComponent<CanvasGroup>(), 0, timeOnScreen);
                }

                // The text rises by translation or by the default, cast to int, so a default of
                // 50.7 moves it 50 units. The object destroys itself when the move completes.
                LeanTween.moveLocalY(container, container.transform.localPosition.y + (int)(translation.HasValue ? translation.Value : defaultTranslation), timeOnScreen).
                    setEase(LeanTweenType.easeOutCubic).setOnComplete(() => { if (container != null) { Destroy(container); } });
            }
            else if(container != null)
            {
                Destroy(container);
            }
        }
        catch (Exception)
        {
            // Any exception during the tween setup removes the object so it does not stay on
            // screen.
            if (container != null)
            {
                Destroy(container);
            }
        }
    }
}
