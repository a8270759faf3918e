/// <summary>
/// A store item holding premium and soft currency amounts.
/// </summary>
public class ProductBundle : StoreItem
{
	public int premiumCurrencyAmount;
	public int softCurrencyAmount;
}
