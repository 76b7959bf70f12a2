/*
 * Sets the cell up as Empty, facing up with no colours, and makes its model fully transparent.
 */
using UnityEngine;

public class EmptyTile : Tile
{
	public EmptyTile(Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base(pos, rot, scale, gridPos)
	{
		config = new TileConfig(TileTypes.Empty, TileRotations.Up, null);
		model.renderer.material.color = new Color(0f, 0f, 0f, 0f);
	}
}
