/*
 * Tracks owned item counts and equipped items in KeychainPrefs. Counts are stored as "Inventory."
 * plus the product key, and consumables use the enum name as the key, such as "Coins". The
 * equipped item per equip type is stored as "Equipped." plus the type and resolved through
 * StoreManager's product list. Awake sets a default for every type that has nothing equipped, so
 * StoreManager.instance must already exist when it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryManager : MonoBehaviour
{
	public enum UpgradeableType { TricycleUpgrade, MowerUpgrade }
	public enum ComsumableType { Coins, Bucks, Spins }
	public enum CurrencyType { Coins, Bucks }
	public enum PurchaseType { InGameCurrency }
	public enum TransactionType { Earned, Spent }

	public delegate void EquipChangeDelegate(StoreItem newItem);

	public static InventoryManager instance;
	private EquipChangeDelegate equipChangeDelegate;

	void Awake()
	{
		instance = this;
		InitializeEquipped();
	}

	public int GetItemCount(string productKey)
	{
		return KeychainPrefs.GetInt("Inventory." + productKey, 0);
	}

	public bool OwnsItem(string productKey)
	{
		return GetItemCount(productKey) > 0;
	}

	/// <summary>
	/// The delta may be negative, which is how spending is recorded. The stored count is not
	/// limited at zero.
	/// </summary>
	public void AddItemCount(string productKey, int delta, bool save)
	{
		KeychainPrefs.SetInt("Inventory." + productKey, GetItemCount(productKey) + delta);
		if (save) {
			KeychainPrefs.Save();
		}
	}

	public void AddItemCount(ComsumableType type, int delta, TransactionType transaction)
	{
		AddItemCount(type.ToString(), delta, true);
		// Only earned bucks add to the lifetime total, so spending does not reduce it.
		if (type == ComsumableType.Bucks && transaction == TransactionType.Earned) {
			KeychainPrefs.SetInt("totalBucksCollected", KeychainPrefs.GetInt("totalBucksCollected", 0) + delta);
		}
	}

	public StoreItem GetCurrentlyEquipped(StoreManager.EquipType type)
	{
		StoreItem item;
		// This returns null when nothing is stored or the stored key is no longer in the product
		// list.
		StoreManager.instance.GetProductList().TryGetValue(KeychainPrefs.GetString("Equipped." + type, ""), out item);
		return item;
	}

	public void Equip(StoreItem item)
	{
		KeychainPrefs.SetString("Equipped." + item.equipType, item.productKey);
		// Only one listener is kept, and SetEquipChangeDelegate replaces any earlier one.
		if (equipChangeDelegate != null) {
			equipChangeDelegate(item);
		}
	}

	public void EquipDefault(StoreManager.EquipType type)
	{
		foreach (StoreItem item in StoreManager.instance.GetProductList().Values) {
			// This equips the first default item of the type in product-list order. If there is
			// none, the type stays unequipped.
			if (item.isDefault && item.equipType == type) {
				Equip(item);
				return;
			}
		}
	}

	public void InitializeEquipped()
	{
		foreach (StoreManager.EquipType type in System.Enum.GetValues(typeof(StoreManager.EquipType))) {
			if (GetCurrentlyEquipped(type) == null) {
				EquipDefault(type);
			}
		}
	}

	public float GetUpgradeValue(UpgradeableType type)
	{
		foreach (StoreItem item in StoreManager.instance.GetProductList().Values) {
			UpgradeItem upgrade = item as UpgradeItem;
			if (upgrade != null && upgrade.upgradeType == type) {
				// The owned count is clamped to the number of levels. Owning 5 with 3 levels gives
				// levels[2], and owning 0 gives 0. Only the first UpgradeItem with a matching type
				// is looked at.
				int count = System.Math.Min(GetItemCount(upgrade.productKey), upgrade.levels.Length);
				return count > 0 ? upgrade.levels[count - 1] : 0f;
			}
		}
		return 0f;
	}

	public void SetEquipChangeDelegate(EquipChangeDelegate del)
	{
		equipChangeDelegate = del;
	}
}
