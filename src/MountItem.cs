/// <summary>
/// A store item naming the powerup type it mounts and an upgrade item tied to it.
/// </summary>
public class MountItem : StoreItem
{
	public PowerupManager.PowerupType mountType;
	public UpgradeItem mountUpgrade;
}
