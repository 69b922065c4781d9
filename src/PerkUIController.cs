/*
 * Fills a perk card's title and sprite from config and wires its select button to hand the perk
 * back.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PerkUIController : MonoBehaviour {

	public Image image;
	public TextMeshProUGUI text;
	public Button selectButton;
	public GameObject otherSide;
	public GameObject backgroundEffect;

	public void SetVisible() {
		otherSide.SetActive(false);
		// The select button needs a CanvasGroup; it fades to opaque over 0.2 s after a 0.2 s
		// delay.
		LeanTween.alphaCanvas(selectButton.GetComponent<CanvasGroup>(), 1, 0.2f).setDelay(0.2f);
	}

	public void SetSelected() {
		selectButton.gameObject.SetActive(false);
		backgroundEffect.gameObject.SetActive(true);
		backgroundEffect.transform.localScale = Vector2.one;
	}

	public void Set(PerkData perk, Action<PerkData[]> onSelected) {
		// Clears earlier listeners so a reused card reports only its current perk.
		selectButton.onClick.RemoveAllListeners();

		string textVal = string.Empty;
		if (ConfigManager.GetConfigEntity(perk.id).perk.type.Equals("ride")) {
			string[] rideTitles = ConfigManager.GetConfigEntity(perk.id).info.title.Split('|');
			// Ride perk titles hold two prefixes split on '|': the first when the ride's level is
			// 0 or less, the second otherwise, followed by the ride's own title.
			textVal = AttractionUtils.GetRideLevel(perk.rideId) > 0 ? rideTitles[1] : rideTitles[0];
			textVal += ConfigManager.GetConfigEntity(perk.rideId).info.title;
		}
		else {
			textVal = ConfigManager.GetConfigEntity(perk.id).info.title;
		}

		text.text = textVal;
		image.sprite = string.IsNullOrEmpty(perk.rideId) ?
			SpriteLoader.GetSprite(ConfigManager.GetConfigEntity(perk.id).info.sprite) :
			SpriteLoader.GetSprite(ConfigManager.GetConfigEntity(perk.rideId).info.sprite);

		selectButton.onClick.AddListener(() => {
			onSelected(new PerkData[] { perk });
		});
	}
}
