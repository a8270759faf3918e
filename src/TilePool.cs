/*
 * Keeps idle tiles as inactive children of the pool object. TakeTile detaches and activates the
 * first child holding a Tile. ReturnTile reparents a tile and deactivates it. Both tell each
 * TileStateController in the tile.
 */
using UnityEngine;

public class TilePool : MonoBehaviour
{
	private static TilePool myInstance;

	public static TilePool GetInstance
	{
		get { return myInstance; }
	}

	void Awake()
	{
		myInstance = this;
	}

	public Tile TakeTile()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Tile tile = transform.GetChild(i).GetComponent<Tile>();
			if (tile)
			{
				tile.transform.parent = null;
				// Activated before the lookup below, because GetComponentsInChildren skips
				// inactive objects by default.
				tile.gameObject.SetActive(true);
				foreach (TileStateController controller in tile.GetComponentsInChildren<TileStateController>())
				{
					controller.OnPoolRemoval();
				}
				return tile;
			}
		}
		return null;
	}

	public void ReturnTile(Tile tile)
	{
		foreach (TileStateController controller in tile.GetComponentsInChildren<TileStateController>())
		{
			controller.OnPoolReturn();
		}
		tile.transform.parent = transform;
		tile.gameObject.SetActive(false);
	}
}
