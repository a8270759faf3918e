/// <summary>
/// Reads the stored count of new items for a kind, keyed as "NewItems." plus the enum name (for
/// example "NewItems.Achievement"), defaulting to 0.
/// </summary>
public static class BadgeUtility
{
	public enum BadgeableItem { CollectionItem, Achievement }

	public static int GetNewItemCount(BadgeableItem item)
	{
		return KeychainPrefs.GetInt("NewItems." + item, 0);
	}
}
