/*
 * Shows the perks chosen at prestige, one at a time. OnBeforeAppear takes the list stored in
 * UIBind under selectedperks and shows its first entry. Each background tap removes the shown perk
 * and shows the next one. Once the list is empty, the popup plays its fade-out; after 0.2 seconds
 * it closes the perk picker and clears the dimmed background, and after 0.25 seconds it closes
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.MenuSystem;
using System.Collections.Generic;
using TMPro;
using System;

public class PrestigeCompletedPopup : Menu
{
	public Animator animator;
	public TextMeshProUGUI text;
	public Image image;
	public Button background;
	public GameObject container;

	private List<PerkData> perks;

	private void Start()
	{
		background.onClick.AddListener(OnBackgroundClicked);
	}

	protected override void OnBeforeAppear()
	{
		container.SetActive(true);
		background.image.color = new Color(0f, 0f, 0f, 0.8f);
		base.OnBeforeAppear();
		perks = (List<PerkData>)UIBind.Instance.GetData("selectedperks");
		NextPerk();
	}

	private void OnBackgroundClicked()
	{
		NextPerk();
	}

	private void NextPerk()
	{
		if (perks.Count > 0)
		{
			PerkData perkData = perks[0];
			string title = string.Empty;
			if (ConfigManager.GetConfigEntity(perkData.id).perk.type.Equals("ride"))
			{
				// A ride perk title holds two prefixes split by a bar. The first is used when the
				// ride's level is zero or below, the second otherwise, and the ride's own title is
				// appended. For example, A|B with level 2 gives B followed by the ride name.
				string[] rideTitles = ConfigManager.GetConfigEntity(perkData.id).info.title.Split('|');
				title = ((AttractionUtils.GetRideLevel(perkData.rideId) <= 0) ? rideTitles[0] : rideTitles[1]);
				title += ConfigManager.GetConfigEntity(perkData.rideId).info.title;
			}
			else
			{
				title = ConfigManager.GetConfigEntity(perkData.id).info.title;
			}
			text.text = title;
			image.sprite = ((string.IsNullOrEmpty(perkData.rideId)) ? SpriteLoader.GetSprite(ConfigManager.GetConfigEntity(perkData.id).info.sprite) : SpriteLoader.GetSprite(ConfigManager.GetConfigEntity(perkData.rideId).info.sprite));
			// The list is the same object UIBind holds, so removing entries consumes it; it ends
			// empty once every perk has been shown.
			perks.Remove(perkData);
			return;
		}
		animator.Play("fade_out");
		LeanTween.delayedCall(0.2f, (Action<object>)delegate
		{
			menuManager.Close<PickPerkPopup>();
			container.SetActive(false);
			background.image.color = new Color(0f, 0f, 0f, 0f);
		});
		LeanTween.delayedCall(0.25f, (Action)delegate
		{
			menuManager.Close<PrestigeCompletedPopup>();
		});
	}

	private void OnDestroy()
	{
		background.onClick.RemoveListener(OnBackgroundClicked);
	}
}
