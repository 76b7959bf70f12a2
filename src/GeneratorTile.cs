/*
 * Sets the cell up as a Generator with no colours, a blank sprite name and its sprite collider
 * switched off.
 */
using UnityEngine;

public class GeneratorTile : Tile
{
	public GeneratorTile(Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base(pos, rot, scale, gridPos)
	{
		config = new TileConfig(TileTypes.Generator, TileRotations.Up, null);
		sprite.spriteName = string.Empty;
		sprite.collider.enabled = false;
	}
}
