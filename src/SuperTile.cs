/*
 * Defines the super tile, which shows the SuperTile sprite and pulses its model on the manager's
 * coroutine host for as long as the model exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperTile : Tile
{
  public SuperTile (Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base(pos, rot, scale, gridPos)
  {
    config = new TileConfig (TileTypes.SuperTile);
    sprite.spriteName = "SuperTile";
    spriteBaseName = sprite.spriteName;

    ManagerMono.Instance.StartCoroutine (PulseCo());
  }

  IEnumerator PulseCo ()
  {
    // Each cycle scales by +0.1, -0.2, +0.3 and -0.2 over ten fixed steps, netting zero, then
    // pauses for half a second.
    while (GetModel() != null)
    {
      for (int i = 0; i < 1; i++)
      {
        if (GetModel() != null)
        {
          GetModel().transform.localScale += new Vector3(0.1f, 0.1f, 0.0f);
          yield return new WaitForFixedUpdate();
        }
      }

      for (int i = 0; i < 2; i++)
      {
        if (GetModel() != null)
        {
          GetModel().transform.localScale -= new Vector3(0.1f, 0.1f, 0.0f);
          yield return new WaitForFixedUpdate();
        }
      }

      for (int i = 0; i < 3; i++)
      {
        if (GetModel() != null)
        {
          GetModel().transform.localScale += new Vector3(0.1f, 0.1f, 0.0f);
          yield return new WaitForFixedUpdate();
        }
      }

      for (int i = 0; i < 4; i++)
      {
        if (GetModel() != null)
        {
          GetModel().transform.localScale -= new Vector3(0.05f, 0.05f, 0.0f);
          yield return new WaitForFixedUpdate();
        }
      }

      yield return new WaitForSeconds(0.5f);
    }
  }
}
