/// <summary>
/// A store item that carries a consumable type and how many units of it the item stands for.
/// </summary>
public class ConsumableItem : StoreItem
{
	public InventoryManager.ComsumableType consumableType;
	public int numberOfConsumables;
}
