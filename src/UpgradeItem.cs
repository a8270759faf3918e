/// <summary>
/// A store upgrade with one value per level; it is maxed once the owned count reaches the number of
/// levels.
/// </summary>
public class UpgradeItem : StoreItem
{
	public InventoryManager.UpgradeableType upgradeType;
	public float[] levels;
	public float defaultBoost;

	public bool IsMaxed()
	{
		return InventoryManager.instance.GetItemCount(productKey) >= levels.Length;
	}
}
