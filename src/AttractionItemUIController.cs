/*
 * Fills one attraction row from a config entity. It looks up the purchase cost, unlock state and
 * ride level through AttractionUtils, and swaps the locked image for the ride image. The buy
 * button and the row button are enabled only when the attraction is unlocked and the player holds
 * enough gold. Nothing here refreshes itself, so Set must run before the row is shown and again
 * whenever gold or unlock state changes. AddListener wires the row click, and OnDestroy clears it.
 */
using BrataRen.Framework.Services.StoreSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AttractionItemUIController : MonoBehaviour
{
	public TextMeshProUGUI title;
    public TextMeshProUGUI cost;
	public Image lockedImage;
	public Image rideImage;
	public Sprite buttonEnableSprite;
	public Sprite buttonDisableSprite;
	
	public Button button;
    public Button buyButton;
	public GameObject levelContainer;
	public TextMeshProUGUI levelText;

    private ConfigEntity entity;

	public void Set(ConfigEntity entity)
    {
		this.entity = entity;

        double purchaseCost = AttractionUtils.GetPurchaseCost(entity.id.value);
		bool isUnlocked = AttractionUtils.IsUnlocked(entity.id.value);
		lockedImage.gameObject.SetActive(!isUnlocked);
		rideImage.gameObject.SetActive(isUnlocked);
		rideImage.sprite = SpriteLoader.GetSprite(entity.info.sprite);

		// Both buttons share this flag, so a locked attraction stays disabled even when the
		// player's gold covers the cost.
		bool interactable = PlayerUtils.HasCurrency("gold", purchaseCost) && isUnlocked;
		if(interactable)
			buyButton.GetComponent<Image>().sprite = buttonEnableSprite;
		else
			buyButton.GetComponent<Image>().sprite = buttonDisableSprite;

		// Show title
		title.text = isUnlocked ? entity.info.title : string.Empty;
        
		// Show cost or Locked
		cost.text = isUnlocked ? CurrencyUtils.Minify(purchaseCost) + " <sprite name=\"gold\">" : "LOCKED";

		buyButton.interactable = interactable;
		button.interactable = interactable;

		// Show lvl
		// Sometimes player can get a ride from IAP but not yet opened machine attraction menu, that why we need to check if IsPurchasedBefore
		// If it does not then show label NEW!
		levelContainer.SetActive(isUnlocked);
		if (isUnlocked)
		{
			if (!AttractionUtils.IsPurchasedBefore(entity.id.value))
				levelText.text = "NEW!";
			else
			{
				int level = AttractionUtils.GetRideLevel(entity.id.value);
				if(level == 1)
					levelContainer.SetActive(false);
				// The custom format copies the letters L, V, L as they stand and fills 0 with the
				// integer, so level 3 shows LVL3 and level 12 shows LVL12.
				levelText.text = level.ToString("LVL0");
			}
		}
    }

	public void AddListener(UnityAction onClick)
    {
        button.onClick.AddListener(onClick);
    }

    private void OnDestroy()
    {
        button.onClick.RemoveAllListeners();
    }
}
