/// <summary>
/// A store item holding a game mode's start distance, start speed and multiplier, each returned
/// unchanged by its getter.
/// </summary>
public class GameModeItem : StoreItem
{
	public float startDistance;
	public float startSpeed;
	public float multiplier;

	public float GetStartDistance()
	{
		return startDistance;
	}

	public float GetStartSpeed()
	{
		return startSpeed;
	}

	public float GetMultiplier()
	{
		return multiplier;
	}
}
