/*
 * Shows the store popup and builds one button per product. Activation records the origin, shows
 * the panel, and starts the LoadItems coroutine, which waits the requested real-time delay and
 * then rebuilds buttons for the chosen categories, or for all products when no categories are
 * given. A click buys with coins directly or starts an in-app purchase that reloads the list
 * afterward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StorePopupManager : MonoBehaviour {
	public static string origin;
	public delegate void Callback();
	public Callback playButtonSoundDel, onFinishedLoading;
	public GameObject panelParentRoot;
	public UIButton storeCloseButton;
	string[] loadCategories;
	float loadDelay;
	List<GameObject> itemButtons = new List<GameObject>();

	void Awake() {
		UIButtonMessage m = storeCloseButton.gameObject.AddComponent<UIButtonMessage>();
		m.target = gameObject;
		m.functionName = "CloseOnClick";
		panelParentRoot.SetActiveRecursively(false);
	}

	public void Activate(string origin, bool fromMainMenu) {
		ActivateWithSubCategory(origin, null, 0, fromMainMenu);
	}

	public void ActivateWithSubCategory(string origin, string[] categories, float delay, bool fromMainMenu) {
		StorePopupManager.origin = origin;
		loadCategories = categories;
		loadDelay = delay;
		panelParentRoot.SetActiveRecursively(true);
		// The coroutine is started by name so that KillLoad can stop it by the same name.
		StartCoroutine("LoadItems");
	}

	IEnumerator LoadItems() {
		// Real time is used, so the delay still elapses when the game's time scale is zero.
		float until = Time.realtimeSinceStartup + loadDelay;
		while (Time.realtimeSinceStartup < until) {
			yield return null;
		}
		// Old buttons are destroyed before the rebuild, so repeated loads do not pile up
		// duplicates.
		foreach (GameObject old in itemButtons) {
			Destroy(old);
		}
		itemButtons.Clear();
		foreach (StoreItem item in StoreManager.instance.GetProductList().Values) {
			if (loadCategories == null || System.Array.IndexOf(loadCategories, item.category) >= 0) {
				// The object name carries the product key, and ItemOnClick uses it to look the
				// item up again.
				GameObject button = new GameObject(item.productKey);
				button.transform.parent = panelParentRoot.transform;
				button.AddComponent<UIButton>();
				button.AddComponent<UILabel>().text = item.productName + ": " + (item.usesInGameCurrency ? item.price + " coins" : InAppPurchaseManager.instance.GetPriceForProductID(item.appleProductId));
				UIButtonMessage m = button.AddComponent<UIButtonMessage>();
				m.target = gameObject;
				m.functionName = "ItemOnClick";
				itemButtons.Add(button);
			}
		}
		if (onFinishedLoading != null) {
			onFinishedLoading();
		}
	}

	void ItemOnClick(GameObject button) {
		if (playButtonSoundDel != null) {
			playButtonSoundDel();
		}
		// The indexer throws if the key has left the product list.
		StoreItem item = StoreManager.instance.GetProductList()[button.name];
		if (item.usesInGameCurrency) {
			StoreManager.instance.purchaseAndEquipItem(item, InventoryManager.PurchaseType.InGameCurrency);
		} else {
			// ReloadItems is passed for both callbacks, so the list rebuilds whatever the purchase
			// outcome.
			InAppPurchaseManager.instance.StartPurchase(item, ReloadItems, ReloadItems, origin);
		}
	}

	void ReloadItems() {
		StartCoroutine("LoadItems");
	}

	public void KillLoad() {
		StopCoroutine("LoadItems");
	}

	void CloseOnClick() {
		if (playButtonSoundDel != null) {
			playButtonSoundDel();
		}
		panelParentRoot.SetActiveRecursively(false);
		GameHud.GetInstance.CloseStore();
	}
}
