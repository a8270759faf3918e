/// <summary>
/// Four compass directions, declared clockwise from north and numbered 0 to 3 by default.
/// </summary>
public enum Orientation { NORTH, EAST, SOUTH, WEST }
