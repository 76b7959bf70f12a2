/*
 * Wall tile with no colors, shown with one of three sprites, WallTile0 to WallTile2, chosen at
 * random.
 */
using System;
using UnityEngine;

public class WallTile : Tile 
{
	public WallTile (Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base(pos, rot, scale, gridPos)
	{
		config = new TileConfig (TileTypes.Wall, TileRotations.Up, null);
		sprite.spriteName = "WallTile" + UnityEngine.Random.Range(0, 3);
	}
}
