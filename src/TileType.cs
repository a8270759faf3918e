/// <summary>
/// A tile's shape, held in Tile.currentType: straight or corner.
/// </summary>
public enum TileType { Straight, Corner }
