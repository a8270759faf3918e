/*
 * A data asset describing one store product: its key, display name, category, price and currency
 * kind, default and equip flags, and platform product IDs.
 */
using UnityEngine;

public class StoreItem : ScriptableObject
{
	public string productKey;
	public string productName;
	public string category;
	public int price;
	public bool usesInGameCurrency;
	public bool isDefault;
	public bool equippable;
	public StoreManager.EquipType equipType;
	public string appleProductId;
	public string googleProductId;
}
