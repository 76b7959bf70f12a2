/// <summary>
/// Quarter turns clockwise; TileConfig adds to and wraps these numbers, and odd ones are horizontal.
/// </summary>
public enum TileRotations
{
	Up = 0,
	Right = 1,
	Down = 2,
	Left = 3
}
