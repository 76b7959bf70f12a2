/*
 * Marks a cell as holding no tile, with type None and its model destroyed.
 */
using System;
using UnityEngine;

public class NoTile : Tile
{
  public NoTile (Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base(pos, rot, scale, gridPos)
  {
    config = new TileConfig (TileTypes.None);
    UnityEngine.Object.Destroy (model);
  }
}
