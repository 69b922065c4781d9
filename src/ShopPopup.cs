/*
 * Shop popup that lists every config entity having both the IAP and IAPShopItem components, plus a
 * separate remove-ads offer. OnBeforeAppear resets to a Loading state and calls UpdateUI once the
 * store catalogue is fetched, fetching first if needed. A successful fetch builds one list row per
 * entity and shows the remove-ads offer only while StoreManager reports that ads are not removed.
 * Buying remove-ads shows a progress popup, and the success callback records the product and
 * re-evaluates the offer.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.MenuSystem;
using BrataRen.Framework.Services.StoreSystem;
using TMPro;
using Entitas;

public class ShopPopup : Menu
{
	public Button closeButton;
	public ListController list;
	public TextMeshProUGUI loadingText;

	public GameObject RemoveAdsContainer;
	public Button RemoveAdsButton;
	public TextMeshProUGUI RemoveAdsText;

	private void Start()
	{
		closeButton.onClick.AddListener(OnCloseButtonClicked);
		RemoveAdsButton.onClick.AddListener(OnClickRemoveAdsButton);
	}

	protected override void OnBeforeAppear()
    {
		// Default states
		RemoveAdsContainer.gameObject.SetActive(false);
		loadingText.text = "Loading...";
		loadingText.gameObject.SetActive(true);

		// Fetching data first
		IStore store = GameServices.Store;
		if (store.didFetchProducts)
			UpdateUI(true);
		else
			store.FetchProducts(UpdateUI);

		AnalyticsUtils.SendStoreFunnelEvent("open", "null");
    }

	private void UpdateUI(bool isFetched)
	{
		// UI behavior when fetch complete/fail
		IStore store = GameServices.Store;
		if (isFetched)
		{
			var group = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.AllOf(ConfigMatcher.IAP, ConfigMatcher.IAPShopItem));
			list.CreateList(group.count, onListItemCreated);
			loadingText.gameObject.SetActive(false);

			RemoveAdsContainer.gameObject.SetActive(!GameServices.GetService<StoreManager>().hasRemoveAds);
			RemoveAdsButton.interactable = true;
			// When the catalogue has no remove-ads product, a single space is shown as the price
			// instead of reading an empty value.
			RemoveAdsText.text = store.GetProductWithID("com.idlepark.removeads").HasValue ? store.GetProductWithID("com.idlepark.removeads").Value.priceText : " ";
		}
		else
		{
			loadingText.gameObject.SetActive(true);
			loadingText.text = "Something went wrong.";

			RemoveAdsContainer.gameObject.SetActive(false);
			RemoveAdsButton.interactable = false;
		}
	}

	private void onListItemCreated(int index, GameObject go)
	{
		// The group is fetched again for each row, so rows map to entities by position; this
		// relies on the group's order matching the one used for the count.
		var entities = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.AllOf(ConfigMatcher.IAP, ConfigMatcher.IAPShopItem)).GetEntities();
		go.GetComponent<ShopItem>().Set(entities[index].id.value);
	}

	private void OnClickRemoveAdsButton()
	{
		AnalyticsUtils.SendStoreFunnelEvent("item_click", "remove_ads_store");
		AnalyticsUtils.SendUIEvent("removeads", GetType().Name);

		// Show transaction in loading present
		IStore store = GameServices.Store;
		UIUtils.ShowGenericPopup("Info", "Transactions in progress...", null, null, false);
		store.PurchaseProductWithID("com.idlepark.removeads", OnRemoveAdsPurchaseSuccess, OnRemoveAdsPurchaseFailure);
	}

	private bool OnRemoveAdsPurchaseSuccess(Product product)
	{
		AnalyticsUtils.SendStoreFunnelEvent("success", "remove_ads_store");
		GameServices.GetService<StoreManager>().BuyProduct("com.idlepark.removeads");
		UIUtils.ShowGenericPopup("Info", "Purchase Completed", "OK!", null, true);

		// Rechecking hasRemoveAds after BuyProduct hides the offer as soon as StoreManager reports
		// the purchase.
		RemoveAdsContainer.gameObject.SetActive(!GameServices.GetService<StoreManager>().hasRemoveAds);
		return true;
	}

	private void OnRemoveAdsPurchaseFailure(StoreError error)
	{
		UIUtils.ShowGenericPopup("Info", "Purchase Failure", "OK!");
	}

	private void OnCloseButtonClicked()
	{
		menuManager.Close<ShopPopup>();
	}
}
