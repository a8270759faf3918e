/// <summary>
/// The three sets a tile can belong to, held in Tile.myTileSet.
/// </summary>
public enum TileSet { Road, Yard, Roof }
