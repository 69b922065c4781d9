/*
 * Fills a wheel entry's title, description and picture, and sets its background sprite and
 * opacity.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WheelItem : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI name;
    [SerializeField]
    TextMeshProUGUI info;
    [SerializeField]
    Image image;
    [SerializeField]
    Image background;

    public void Set(string title, string desc, Sprite img)
    {
        name.text = title;
        info.text = desc;
        image.sprite = img;
    }

    public void SetBackground(Sprite img, float alpha = 1.0f)
    {
        background.sprite = img;
        // White leaves the sprite's colours unchanged, so only alpha changes.
        background.color = new Color(1.0f, 1.0f, 1.0f, alpha);
    }
}
