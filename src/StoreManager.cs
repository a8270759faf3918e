/*
 * Loads the store catalog and handles in-game-currency purchases. GetProductList loads every
 * StoreItem from the Products and ProductBundles resource folders on first call and caches them by
 * product key. Purchases go through InventoryManager counts, and an equipped streaker is reloaded
 * on the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour
{
	public enum EquipType { Streaker, GameMode, Fun }

	public static StoreManager instance;
	private Dictionary<string, StoreItem> productList;

	void Awake()
	{
		instance = this;
	}

	public Dictionary<string, StoreItem> GetProductList()
	{
		if (productList == null) {
			productList = new Dictionary<string, StoreItem>();
			foreach (string folder in new string[] { "Products", "ProductBundles" }) {
				foreach (Object o in Resources.LoadAll(folder, typeof(StoreItem))) {
					StoreItem item = (StoreItem)o;
					// When two items share a key, the one loaded later wins, so ProductBundles
					// overrides Products.
					productList[item.productKey] = item;
				}
			}
		}
		return productList;
	}

	public void purchaseAndEquipItem(StoreItem item, InventoryManager.PurchaseType type)
	{
		InventoryManager inventory = InventoryManager.instance;
		// An equippable item already owned is only equipped again.
		if (!(item.equippable && inventory.OwnsItem(item.productKey))) {
			// With 300 coins and a price of 500, the purchase stops here and nothing changes.
			if (inventory.GetItemCount("Coins") < item.price) {
				UtilScript.Log("Not enough coins to buy " + item.productKey + " for " + item.price);
				return;
			}
			// Coins are deducted before the item count goes up. Items that cannot be equipped are
			// bought again on every call, and their count grows.
			inventory.AddItemCount(InventoryManager.ComsumableType.Coins, -item.price, InventoryManager.TransactionType.Spent);
			inventory.AddItemCount(item.productKey, 1, true);
		}
		if (item.equippable) {
			inventory.Equip(item);
			if (item.equipType == EquipType.Streaker) {
				PlayerController.GetInstance.LoadStreaker(false, true);
			}
		}
	}

	public int HowManyBuyable()
	{
		int coins = InventoryManager.instance.GetItemCount("Coins");
		int count = 0;
		foreach (StoreItem item in GetProductList().Values) {
			// This counts items priced in coins that are not default, not owned, and affordable
			// one at a time. The total is not a combined budget, so two 300-coin items both count
			// with 300 coins.
			if (item.usesInGameCurrency && !item.isDefault && !InventoryManager.instance.OwnsItem(item.productKey) && item.price <= coins) {
				count++;
			}
		}
		return count;
	}
}
