/// <summary>
/// What a tap on the board does: play, pick a tile for a colour changer, confirm a powerup, or
/// place thunder.
/// </summary>
public enum InGameStates
{
	Normal,
	ChangerSelectTile,
	ActivatingPowerup,
	PlacingThunder
}
