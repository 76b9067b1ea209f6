/*
 * Shows either a fallback banner or a bundle offer, and starts a bundle purchase when the banner
 * is clicked. Awake shows the fallback and subscribes RefreshDisplay to store updates, so the
 * bundle and its price only appear after the first "SkusUpdated" or "PurchaseCompleted" message.
 * The bundle is offered only while the player owns no SKUs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBanner : MonoBehaviour
{
	private const string kBundleId = "bundle1";

	// UI Elements
	public GameObject fallbackBanner;
	public GameObject bundleBanner;
	public Text bundlePrice;

	// Use this for initialization
	public void Awake()
	{
		fallbackBanner.SetActive(true);
		bundleBanner.SetActive(false);
		Messenger.AddListener("SkusUpdated", RefreshDisplay);
		Messenger.AddListener("PurchaseCompleted", RefreshDisplay);
	}

	public void OnDestroy()
	{
		Messenger.RemoveListener("SkusUpdated", RefreshDisplay);
		Messenger.RemoveListener("PurchaseCompleted", RefreshDisplay);
	}

	public void OnBannerClicked()
	{
		// The same zero-owned-SKU test as RefreshDisplay, so a click does nothing once anything
		// has been bought.
		bool showBundle = SingletonBehaviour<IAPManager>.Instance.GetOwnedSkuCount() == 0;
		
		if(showBundle)
		{
			SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("ProceedToStorePopup", (popup) =>
			{
				// The callback runs with the closed popup, and the purchase starts only if that
				// popup's result is true.
				if (((UIParentalGatePopup)popup).result)
				{
					SingletonBehaviour<IAPManager>.Instance.Purchase(kBundleId);
				}
			});
		}
	}
	
	void RefreshDisplay()
	{
		bool showBundle = SingletonBehaviour<IAPManager>.Instance.GetOwnedSkuCount() == 0;
		
		// The two banners are exclusive: with no owned SKUs the bundle shows, otherwise the
		// fallback.
		fallbackBanner.SetActive(!showBundle);
		bundleBanner.SetActive(showBundle);

		if(showBundle)
		{
			StoreData data = SingletonBehaviour<IAPManager>.Instance.GetStoreData(kBundleId);
			bundlePrice.text = SingletonBehaviour<IAPManager>.Instance.GetFormattedPrice(data.sku);
		}
	}
}
