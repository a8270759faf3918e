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
	public List<Tile> tilesInUse = new List<Tile>();

	public void Init()
	{
		foreach (Tile tile in tilesInUse)
		{
			ReturnTile(tile);
		}
		tilesInUse.Clear();
		for (int i = 0; i < openingTiles; i++)
		{
			Tile tile = TilePool.GetInstance.TakeTile();
			tile.transform.position = new Vector3(0, 0, i * tileLength);
			tilesInUse.Add(tile);
		}
	}

	// While a run is on, a tile the runner has left behind goes back to the pool and a new one is laid after the last.
	void Update()
	{
		if (!GameHud.GetInstance.startGame || tilesInUse.Count == 0)
		{
			return;
		}
		while (PlayerController.GetInstance.transform.position.z > tilesInUse[0].transform.position.z + tileLength)
		{
			Vector3 next = tilesInUse[tilesInUse.Count - 1].transform.position + new Vector3(0, 0, tileLength);
			ReturnTile(tilesInUse[0]);
			tilesInUse.RemoveAt(0);
			Tile tile = TilePool.GetInstance.TakeTile();
			tile.transform.position = next;
			tilesInUse.Add(tile);
			PlacePowerup(tile);
		}
	}

	// One new tile in ten gets a free powerup that is not a mount; the engine has no visibility test, so it spins at once.
	void PlacePowerup(Tile tile)
	{
		if (Random.Range(0, 10) != 0)
		{
			return;
		}
		List<PowerupControl> free = new List<PowerupControl>();
		foreach (PowerupControl powerup in PowerupManager.instance.GetComponentsInChildren<PowerupControl>())
		{
			if (!powerup.isMount && !powerup.isBeingUsed)
			{
				free.Add(powerup);
			}
		}
		if (free.Count > 0)
		{
			PowerupControl chosen = free[Random.Range(0, free.Count)];
			chosen.AddToScene(tile, Orientation.NORTH);
			chosen.BecameVisible();
		}
	}

	void ReturnTile(Tile tile)
	{
		if (tile.currentPowerUp)
		{
			tile.currentPowerUp.RemoveFromScene(tile);
		}
		TilePool.GetInstance.ReturnTile(tile);
	}
}
