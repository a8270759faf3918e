/// <summary>
/// Hooks that TilePool calls on a tile's components as it takes or returns it.
/// </summary>
public interface TileStateController
{
	void OnPoolRemoval();
	void OnPoolReturn();
}
