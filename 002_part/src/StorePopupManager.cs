using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StorePopupManager : MonoBehaviour {
	public static string origin;
	public delegate void Callback();
	public Callback playButtonSoundDel, onFinishedLoading;
	public GameObject panelParentRoot;
	public UILabel storeItemsLabel;
	public UIButton storeCloseButton;
	string[] loadCategories;
	float loadDelay;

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
		StartCoroutine("LoadItems");
	}

	IEnumerator LoadItems() {
		float until = Time.realtimeSinceStartup + loadDelay;
		while (Time.realtimeSinceStartup < until) {
			yield return null;
		}
		string list = string.Empty;
		foreach (StoreItem item in StoreManager.instance.GetProductList().Values) {
			if (loadCategories == null || System.Array.IndexOf(loadCategories, item.category) >= 0) {
				list += item.productName + ": " + (item.usesInGameCurrency ? item.price + " coins" : InAppPurchaseManager.instance.GetPriceForProductID(item.appleProductId)) + "\n";
			}
		}
		storeItemsLabel.text = list;
		if (onFinishedLoading != null) {
			onFinishedLoading();
		}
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
