using UnityEngine;
using System.Collections.Generic;

public class TileGenerator : Singleton<TileGenerator>
{
	public bool tutorialActive;
	public int tutorialState;
	public bool menuMode;
	public Tombstone tombstone;
	public string tombstoneName;
	public int openingTiles = 3;
	public float tileLength = 10;
	private List<Tile> tilesInUse = new List<Tile>();

	public void Init()
	{
		foreach (Tile tile in tilesInUse)
		{
			TilePool.GetInstance.ReturnTile(tile);
		}
		tilesInUse.Clear();
		for (int i = 0; i < openingTiles; i++)
		{
			Tile tile = TilePool.GetInstance.TakeTile();
			tile.transform.position = new Vector3(0, 0, i * tileLength);
			tilesInUse.Add(tile);
		}
	}
}
