/// <summary>
/// Slots of TileConfig.colors; 0/2 and 1/3 are the opposite pairs.
/// </summary>
public enum TileDirections
{
	North = 0,
	East = 1,
	South = 2,
	West = 3
}
