/*
 * Swaps the sprite on the first child's Image between the on and off sprites when Toggle is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[System.Serializable]
public class ToggleButton : MonoBehaviour
{
    [SerializeField]
    private Sprite onSprite;

    [SerializeField]
    private Sprite offSprite;

    private bool isOn;

    Image targetImage;

    private void Awake()
    {
        // The Image of the first child is cached once here; if that child has no Image, Toggle
        // only records the state.
        Transform targetImageTransform = this.transform.GetChild(0);

        if(targetImageTransform != null)
        {
            targetImage = targetImageTransform.GetComponent<Image>();
        }
    }

    public void Toggle(bool value)
    {
        isOn = value;

        if (targetImage != null)
        {
            targetImage.sprite = isOn ? onSprite : offSprite;
        }
    }
}
