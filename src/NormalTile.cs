/*
 * Represents a plain two-colored tile, built either with random colors or with given colors and an
 * orientation; its sprite name joins the ids in color slots 1 and 3. CheckIfShouldDestroy reacts
 * to removals next to the tile by clearing BlackMatter or unfrosting it. FlashFromWildOne runs a
 * blinking animation on the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalTile : Tile
{
  public NormalTile (Vector3 pos, Quaternion rot, float scale, GridPosition gridPos, bool shouldFadeIn = false) : base(pos, rot, scale, gridPos)
  {
    // Fade-in tiles start fully transparent.
    if (shouldFadeIn)
    {
      ShouldFadeIn = true;
      sprite.alpha = 0.0f;
    }

    config = new TileConfig (TileTypes.Normal, TileRotations.Up, Helper.GetRandomTileColorsFromPercentage());
    // Color ids 2 and 5 in slots 1 and 3 give the sprite name "25".
    sprite.spriteName = config.colors[1].id.ToString() + config.colors[3].id.ToString();
    spriteBaseName = sprite.spriteName;

    RandomlyRotate();
  }

  public NormalTile (Vector3 pos, Quaternion rot, float scale, GridPosition gridPos, int orientation, int color1, int color2) : base(pos, rot, scale, gridPos)
  {
    config = new TileConfig (TileTypes.Normal);
    config.colors = Helper.GetTileColors (color1, color2);
    sprite.spriteName = config.colors[1].id.ToString() + config.colors[3].id.ToString();
    spriteBaseName = sprite.spriteName;

    // Orientation 0 switches the tile to horizontal; any other value keeps the default.
    if (orientation == 0)
    {
      MakeHorizontalOrientation();
    }
  }

  public override void CheckIfShouldDestroy (List<Tile> tilesRemoved)
  {
    // Color ids are gathered as in the leech: slots 1 and 3 when slot 0 is -1, otherwise slots 0
    // and 2.
    List<int> usedColors = new List<int>();
    for (int i = 0; i < tilesRemoved.Count; i++)
    {
      if (tilesRemoved[i] != null && tilesRemoved[i].GetConfig().type == TileTypes.Normal)
      {
        if (tilesRemoved[i].GetConfig().colors[0].id == -1)
        {
          if (!usedColors.Contains(tilesRemoved[i].GetConfig().colors[1].id))
          {
            usedColors.Add(tilesRemoved[i].GetConfig().colors[1].id);
          }

          if (!usedColors.Contains(tilesRemoved[i].GetConfig().colors[3].id))
          {
            usedColors.Add(tilesRemoved[i].GetConfig().colors[3].id);
          }
        }
        else
        {
          if (!usedColors.Contains(tilesRemoved[i].GetConfig().colors[0].id))
          {
            usedColors.Add(tilesRemoved[i].GetConfig().colors[0].id);
          }

          if (!usedColors.Contains(tilesRemoved[i].GetConfig().colors[2].id))
          {
            usedColors.Add(tilesRemoved[i].GetConfig().colors[2].id);
          }
        }
      }
    }
    
    // Unlike the leech, a single removed tile can count as a match here. Only the first adjacent
    // removed tile acts, and a match of two or fewer colors unfrosts with true.
    if (usedColors.Count <= 2)
    {
      for (int i = 0; i < tilesRemoved.Count; i++)
      {
        if ((Mathf.Abs(tilesRemoved[i].GetPosition().x - position.x) <= 1 && tilesRemoved[i].GetPosition().y == position.y)
          || (Mathf.Abs(tilesRemoved[i].GetPosition().y - position.y) <= 1 && tilesRemoved[i].GetPosition().x == position.x))
        {
          if (GetEffectStatus() == TileEffectStatus.BlackMatter)
          {
            BlackMatterTheTile(false, TileEffectStatus.BlackMatter);
          }
          else if (GetEffectStatus() == TileEffectStatus.Frosted)
          {
            UnfrostTheTile(true);
          }
          break;
        }
      }
    }
    else
    {
      // Otherwise the first adjacent removed tile unfrosts with false; BlackMatter is cleared the
      // same way in both branches.
      for (int i = 0; i < tilesRemoved.Count; i++)
      {
        if ((Mathf.Abs(tilesRemoved[i].GetPosition().x - position.x) <= 1 && tilesRemoved[i].GetPosition().y == position.y)
          || (Mathf.Abs(tilesRemoved[i].GetPosition().y - position.y) <= 1 && tilesRemoved[i].GetPosition().x == position.x))
        {
          if (GetEffectStatus() == TileEffectStatus.BlackMatter)
          {
            BlackMatterTheTile(false, TileEffectStatus.BlackMatter);
          }
          else if (GetEffectStatus() == TileEffectStatus.Frosted)
          {
            UnfrostTheTile(false);
          }
          break;
        }
      }
    }
  }
  
  public void FlashFromWildOne (Color color)
  {
    ManagerMono.Instance.StartCoroutine (FlashFromWildOneCo (color));
  }
  
  IEnumerator FlashFromWildOneCo (Color color)
  {
    yield return new WaitForSeconds(0.2f);
    
    // The fifteen alternating steps shrink eight times and grow seven times, which leaves the
    // sprite 0.15 smaller, so scale and alpha are reset afterwards.
    for (int i = 0; i < 15; i++)
    {
      if (i % 2 == 0)
      {
        if (sprite != null)
        {
          sprite.alpha = 0.7f;
          sprite.transform.localScale -= new Vector3(0.15f, 0.15f, 0.0f);
        }
      }
      else
      {
        if (sprite != null)
        {
          sprite.alpha = 1.0f;
          sprite.transform.localScale += new Vector3(0.15f, 0.15f, 0.0f);
        }
      }
      yield return new WaitForFixedUpdate();
    }

    if (sprite != null)
    {
      sprite.alpha = 1.0f;
      sprite.transform.localScale = Vector3.one;
    }
  }
}
