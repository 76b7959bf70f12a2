/// <summary>
/// Effect a tile is under. The code names "no effect" three ways (Normal, None, Inactive); they are
/// one value, 0, so a new tile is under no effect and every such test holds for it.
/// </summary>
public enum TileEffectStatus
{
	Normal = 0,
	None = Normal,
	Inactive = Normal,
	Frosted,
	GreyedOut,
	Shielded,
	BlackMatter
}
