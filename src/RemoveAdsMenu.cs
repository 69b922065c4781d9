/*
 * Remove-ads menu. On appear it shows the product price once the store catalogue is fetched,
 * fetching first if needed; until then, or if the fetch fails, the button stays disabled with
 * Loading text. Buying shows a loading overlay while the store purchase runs. Success records the
 * product through StoreManager and shows a success panel whose button closes the menu. Failure
 * shows a failed panel that hides itself when tapped.
 */
using BrataRen.MenuSystem;
using BrataRen.Framework.Services.StoreSystem;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RemoveAdsMenu : Menu
{
	public Button close;
    public Button button;
    public TextMeshProUGUI priceText;

	public GameObject loadingContainer, loadingGO, successContainer, failedContainer;

	private void Start()
	{
		button.onClick.AddListener(OnClickRemoveAdsButton);
		close.onClick.AddListener(OnClickCloseButton);
		successContainer.GetComponent<Button>().onClick.AddListener(OnClickCloseButton);
		failedContainer.GetComponent<Button>().onClick.AddListener(() => failedContainer.SetActive(false));
	}

    private void OnDestroy()
    {
        button.onClick.RemoveAllListeners();
        close.onClick.RemoveAllListeners();
    }

    protected override void OnBeforeAppear()
    {
		base.OnBeforeAppear();

		// Fetching data first
		IStore store = GameServices.Store;
        if (store.didFetchProducts)
            UpdateUI(true);
        else
            store.FetchProducts(UpdateUI);
    }

	private void Update()
	{
		// Spins the loading indicator 180 degrees per second around Z, scaled by frame time so the
		// speed does not depend on frame rate.
		loadingGO.transform.eulerAngles += new Vector3(0, 0, 180) * Time.deltaTime;
	}

	private void UpdateUI(bool isFetched)
    {
		// UI behavior when fetch complete/fail
		IStore store = GameServices.Store;
        if (isFetched)
        {
            button.interactable = true;
			priceText.text = store.GetProductWithID("com.idlepark.removeads").Value.priceText;
        }
        else
        {
            button.interactable = false;
			priceText.text = "Loading...";
        }
    }

	private void OnClickRemoveAdsButton()
	{
		AnalyticsUtils.SendUIEvent("removeads", GetType().Name);

		// Access to IAP manager
		IStore store = GameServices.Store;
		loadingContainer.SetActive(true);
		store.PurchaseProductWithID("com.idlepark.removeads", OnRemoveAdsPurchaseSuccess, OnRemoveAdsPurchaseFailure);
	}

	private bool OnRemoveAdsPurchaseSuccess(Product product)
	{
		// After the store reports success, the same product ID goes to StoreManager.BuyProduct
		// before the loading overlay is swapped for the success panel.
		GameServices.GetService<StoreManager>().BuyProduct("com.idlepark.removeads");
		loadingContainer.SetActive(false);
		successContainer.SetActive(true);
		return true;
	}

	private void OnRemoveAdsPurchaseFailure(StoreError error)
	{
		loadingContainer.SetActive(false);
		failedContainer.SetActive(true);
	}

	private void OnClickCloseButton()
	{
		AnalyticsUtils.SendUIEvent("close", GetType().Name);
		menuManager.Close<RemoveAdsMenu>();
	}
}
