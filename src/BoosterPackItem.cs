/*
 * Holds the icon and text references for one booster pack entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BoosterPackItem : MonoBehaviour {
    public Image icon;
    public TextMeshProUGUI text;
}
