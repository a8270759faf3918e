/*
 * Holds a tile's placed powerup, set, type and obstacle data, with no behaviour.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
	public PowerupControl currentPowerUp;
	public TileSet myTileSet;
	public float floor;
	public Transform blockingObject;
	public bool obstacle;
	public TileType currentType;
}
