/// <summary>
/// Kind of a board cell: None is a hole (layout "x"), Empty an empty tile, Thunder covers both the
/// thunder and the thunder-shoot tile, and BlackDeath to WildOne are the five enemies.
/// </summary>
public enum TileTypes
{
	None,
	Empty,
	Normal,
	Wall,
	Generator,
	SuperTile,
	Thunder,
	BombRemover,
	BlackDeath,
	BlackHole,
	Leech,
	Vintage,
	WildOne,
	TouchBlocked
}
