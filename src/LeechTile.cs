/*
 * Implements a leech enemy that sits in a grid cell, twitches while idle, and on each effect turn
 * hops onto a Normal tile in the next row, leaving a fresh Normal tile in the cell it left.
 * Removals next to it reach CheckIfShouldDestroy, where a match of two or fewer colors deals
 * damage; this sets gotHit so the next DoEffect hops to row y-1 instead of y+1, and enough damage
 * removes it for points. Each jump claims its target by retyping it to Leech before animating,
 * then writes this tile into the grid and updates position. Landing on row 9 or beyond starts
 * MultiplyEveryWhereCo, which chains leaping leeches across every collected tile and then calls
 * EndLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeechTile : Tile
{
  /// <summary>
  /// Accumulated damage, checked against timesHitToKill in HitEnemy and in the damage loop of
  /// CheckIfShouldDestroy.
  /// </summary>
  int timesHit;
  int timesHitToKill;
  /// <summary>
  /// Set by a counted hit and consumed by DoEffect to choose a jump to row y-1 instead of row y+1.
  /// </summary>
  bool gotHit;

  /// <summary>
  /// Set on leeches spawned by the end-of-level chain so that their DoEffect does nothing.
  /// </summary>
  bool isGameOver;

  public LeechTile (Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base (pos, rot, scale, gridPos)
  {
    config = new TileConfig (TileTypes.Leech);
    sprite.spriteName = "Leech";
    spriteBaseName = sprite.spriteName;
    sprite.depth = 34;

    timesHit = 0;
    // Each counted hit adds 2, so 25 qualifying adjacent removals kill the leech.
    timesHitToKill = 50;

    script.StartCoroutine (TwitchCo ());
  }

  IEnumerator TwitchCo ()
  {
    var rotateMultiplier = 5.0f;
    while (sprite != null)
    {
      // The sign flips after each of the six steps, so an angle of 4 gives cumulative offsets of
      // +4, 0, +4, 0, +4, 0, which ends where it began.
      rotateMultiplier = UnityEngine.Random.Range (-10.0f, 10.0f);
      for (int i = 0; i < 6; i++)
      {
        if (sprite != null)
        {
          sprite.transform.eulerAngles += new Vector3 (0, 0, rotateMultiplier);
          rotateMultiplier *= -1;
          yield return new WaitForFixedUpdate();
        }
      }
      yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 3.0f));
    }
  }
  
  public override void CheckIfShouldDestroy (List<Tile> tilesRemoved)
  {
    // Collects the distinct color ids of removed Normal tiles: a tile whose slot 0 id is -1 adds
    // slots 1 and 3, and any other tile adds slots 0 and 2.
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
    
    // Two or fewer colors across more than one removed tile is a damaging match. Each removed tile
    // in the leech's own cell, or one step away horizontally or vertically, deals 2. The loop
    // stops at the kill threshold, so the kill runs only once here. With the leech at (4,4), a
    // removal at (3,4) counts but one at (3,3) does not.
    if (usedColors.Count <= 2 && tilesRemoved.Count > 1)
    {
      for (int i = 0; i < tilesRemoved.Count && timesHit < timesHitToKill; i++)
      {
        if ((Mathf.Abs(tilesRemoved[i].GetPosition().x - position.x) <= 1 && tilesRemoved[i].GetPosition().y == position.y)
          || (Mathf.Abs(tilesRemoved[i].GetPosition().y - position.y) <= 1 && tilesRemoved[i].GetPosition().x == position.x))
        {
          HitEnemy(2);
        }
      }
    }
    else
    {
      // Otherwise only the first adjacent removed tile is passed on, with damage 1.
      for (int i = 0; i < tilesRemoved.Count; i++)
      {
        if ((Mathf.Abs(tilesRemoved[i].GetPosition().x - position.x) <= 1 && tilesRemoved[i].GetPosition().y == position.y)
          || (Mathf.Abs(tilesRemoved[i].GetPosition().y - position.y) <= 1 && tilesRemoved[i].GetPosition().x == position.x))
        {
          HitEnemy(1);
          break;
        }
      }
    }
  }

  void HitEnemy (int damage)
  {
    // Only damage above 1 changes any state, so the damage-1 call leaves the leech as it was.
    if (damage > 1)
    {
      gotHit = true;
      timesHit += damage;
      ManagerMono.Instance.EnemyGotHit (sprite);

      // A kill awards points at the leech's world position, adds to the enemy-break achievement
      // total, shows a prompt and then removes the tile.
      if (timesHit >= timesHitToKill)
      {
        Player.AddPoints (ManagerMono.ScoreForKillingLeech, true, ManagerMono.TileWorldPositions[position.x, position.y]);

        AchievementManager.AddToBreakEnemyAchievementTotal();

        PromptManagerMono.Instance.CreatePromptFromPath("Prefabs/Prompts/Vibrant", PromptManagerMono.PromptType.Vibrant);
        Remove (true);
      }
    }
  }

  void JumpUp ()
  {
    List<GridPosition> availableSpaces = new List<GridPosition>();
    // Candidates are the three cells of row y-1 in columns x-1 to x+1 that are on the board at or
    // past row ExtraTilesAboveCount, hold a Normal tile and are not under an effect. One is picked
    // at random; with none, the leech stays where it is.
    for (int x = -1; x <= 1; x++)
    {
      int y = -1;
      
      if (position.x + x >= 0 && position.x + x < MaxCount.x && position.y + y >= ManagerMono.ExtraTilesAboveCount && position.y + y < MaxCount.y
        && ManagerMono.Tiles[position.x + x, position.y + y] != null 
        && ManagerMono.Tiles[position.x + x, position.y + y].GetConfig().type == TileTypes.Normal
        && !ManagerMono.IsTileUnderEffect(ManagerMono.Tiles[position.x + x, position.y + y]))
      {
        availableSpaces.Add(new GridPosition (position.x + x, position.y + y));
      }
    }

    if (availableSpaces.Count > 0)
    {
      DoJumpEffect(availableSpaces[UnityEngine.Random.Range(0, availableSpaces.Count)], false);
    }
  }

  IEnumerator CameraShakeCo ()
  {
    // Over six fixed steps the offsets sum to zero on both axes (x: +3 -6 +6 -3, y: +2 -1.6 +2.4
    // -2.8), so the camera returns to its starting position.
    for (int i = 0; i < 1; i++)
    {
      UICamera.mainCamera.transform.localPosition += new Vector3(3.0f, 2.0f, 0.0f);
      yield return new WaitForFixedUpdate();
    }
    
    for (int i = 0; i < 2; i++)
    {
      UICamera.mainCamera.transform.localPosition -= new Vector3(3.0f, 0.8f, 0.0f);
      yield return new WaitForFixedUpdate();
    }
    
    for (int i = 0; i < 2; i++)
    {
      UICamera.mainCamera.transform.localPosition += new Vector3(3.0f, 1.2f, 0.0f);
      yield return new WaitForFixedUpdate();
    }
    
    for (int i = 0; i < 1; i++)
    {
      UICamera.mainCamera.transform.localPosition -= new Vector3(3.0f, 2.8f, 0.0f);
      yield return new WaitForFixedUpdate();
    }
  }

  public void MultiplyEveryWhere()
  {
    // Public entry point that runs the end-of-level spread on script.
    script.StartCoroutine (MultiplyEveryWhereCo());
  }

  IEnumerator MultiplyEveryWhereCo()
  {
    // Play mode is turned off on every call, but the LevelHasEnded guard lets only the first call
    // build the chain.
    ManagerMono.IsPlayMode = false;
    if (!ManagerMono.LevelHasEnded)
    {
      ManagerMono.LevelHasEnded = true;
      List<GridPosition> gridPositions = new List<GridPosition>();
      // Scans from the last row back to row 0 and collects every tile whose type is not Empty,
      // TouchBlocked, None, Generator or Leech.
      for (int y = MaxCount.y - 1; y >= 0; y--)
      {
        for (int x = 0; x < MaxCount.x; x++)
        {
          if (ManagerMono.Tiles[x, y] != null
            && ManagerMono.Tiles[x, y].GetConfig().type != TileTypes.Empty
            && ManagerMono.Tiles[x, y].GetConfig().type != TileTypes.TouchBlocked
            && ManagerMono.Tiles[x, y].GetConfig().type != TileTypes.None
            && ManagerMono.Tiles[x, y].GetConfig().type != TileTypes.Generator
            && ManagerMono.Tiles[x, y].GetConfig().type != TileTypes.Leech)
          {
            gridPositions.Add (ManagerMono.Tiles[x, y].GetPosition());
          }
        }
      }
      
      // A new leech is built in this cell before this instance's sprite leaps away in the chain.
      ManagerMono.Tiles[position.x, position.y] = new LeechTile (ManagerMono.TileWorldPositions[position.x, position.y], Quaternion.identity, TileDimensions, 
        new GridPosition (position.x, position.y));
      yield return script.StartCoroutine (DoJumpEffectWithLeaveBehindCo(gridPositions));
    }
  }

  void JumpDown ()
  {
    List<GridPosition> availableSpaces = new List<GridPosition>();
    // Mirrors JumpUp for row y+1, with the same board, type and effect checks.
    for (int x = -1; x <= 1; x++)
    {
      int y = 1;
      
      if (position.x + x >= 0 && position.x + x < MaxCount.x && position.y + y >= ManagerMono.ExtraTilesAboveCount && position.y + y < MaxCount.y
        && ManagerMono.Tiles[position.x + x, position.y + y] != null 
        && ManagerMono.Tiles[position.x + x, position.y + y].GetConfig().type == TileTypes.Normal
        && !ManagerMono.IsTileUnderEffect(ManagerMono.Tiles[position.x + x, position.y + y]))
      {
        availableSpaces.Add(new GridPosition (position.x + x, position.y + y));
      }
    }

    if (availableSpaces.Count > 0)
    {
      DoJumpEffect(availableSpaces[UnityEngine.Random.Range(0, availableSpaces.Count)], true);
    }
  }

  void DoJumpEffect (GridPosition gridPosition, bool wentDown = true)
  {
    // Registers a one-second effect wait with the manager, then chooses the sound and animation by
    // direction; the upward jump, which follows a hit, plays the hurt sound.
    ManagerMono.WaitForEffect (1.0f);

    if (wentDown)
    {
      AudioManagerMono.Instance.PlayLeechEffect();
      script.StartCoroutine (JumpCoDown (gridPosition));
    }
    else
    {
      AudioManagerMono.Instance.PlayLeechEffectHurt();
      script.StartCoroutine (JumpCoUp (gridPosition));
    }
  }

  IEnumerator JumpCoDown (GridPosition gridPos)
  {
    // The target's model is kept for shrinking, and its type becomes Leech at once, so other
    // leeches, which only pick Normal neighbours, skip this cell during the animation.
    var oldGo = ManagerMono.Tiles[gridPos.x, gridPos.y].GetModel();
    ManagerMono.Tiles[gridPos.x, gridPos.y].GetConfig().type = TileTypes.Leech;

    // The scale changes cancel out: +1.2 over three steps, -1.7 over two and +0.5 over eight.
    for (int i = 0; i < 3; i++)
    {
      if (sprite != null)
      {
        sprite.transform.localScale += new Vector3 (0.4f, 0.4f, 0.0f);
        sprite.transform.localPosition = Vector3.MoveTowards (sprite.transform.localPosition, 
          ManagerMono.TileWorldPositions[gridPos.x, gridPos.y], 10.0f);
      }
      yield return new WaitForFixedUpdate();
    }
    
    // After the lunge, the cell the leech left gets a fresh Normal tile.
    ManagerMono.Tiles[position.x, position.y] = new NormalTile (ManagerMono.TileWorldPositions[position.x, position.y], 
      Quaternion.identity, TileDimensions, new GridPosition (position.x, position.y));

    for (int i = 0; i < 2; i++)
    {
      if (sprite != null)
      {
        sprite.transform.localScale -= new Vector3 (0.85f, 0.85f, 0.0f);
        sprite.transform.localPosition = Vector3.MoveTowards (sprite.transform.localPosition, 
          ManagerMono.TileWorldPositions[gridPos.x, gridPos.y], 80.0f);
      }
      yield return new WaitForFixedUpdate();
    }

    for (int i = 0; i < 8; i++)
    {
      if (sprite != null)
      {
        sprite.transform.localScale += new Vector3 (0.0625f, 0.0625f, 0.0f);
      }
      // The eaten model shrinks by 0.14 on each of six steps and is destroyed from the seventh
      // step on.
      if (i > 5)
      {
        if (oldGo != null)
        {
          GameObject.Destroy (oldGo);
        }
      }
      else
      {
        if (oldGo != null)
        {
          oldGo.transform.localScale -= new Vector3 (0.14f, 0.14f, 0.0f);
        }
      }
      yield return new WaitForFixedUpdate();
    }

    // The grid and position change only after the animation; landing on row 9 or beyond starts the
    // level-ending spread.
    ManagerMono.Tiles[gridPos.x, gridPos.y] = this;
    position = gridPos;
    if (position.y >= 9)
    {
      script.StartCoroutine (MultiplyEveryWhereCo());
    }
  }

  IEnumerator JumpCoUp (GridPosition gridPos)
  {
    var oldGo = ManagerMono.Tiles[gridPos.x, gridPos.y].GetModel();
    ManagerMono.Tiles[gridPos.x, gridPos.y].GetConfig().type = TileTypes.Leech;

    // The sprite moves up to 15 units per step for six steps, then up to 35 per step for twelve
    // steps, with no scaling.
    for (int i = 0; i < 6; i++)
    {
      if (sprite != null)
      {
        sprite.transform.localPosition = Vector3.MoveTowards (sprite.transform.localPosition, 
          ManagerMono.TileWorldPositions[gridPos.x, gridPos.y], 15.0f);
      }
      yield return new WaitForFixedUpdate();
    }
    
    ManagerMono.Tiles[position.x, position.y] = new NormalTile (ManagerMono.TileWorldPositions[position.x, position.y], 
      Quaternion.identity, TileDimensions, new GridPosition (position.x, position.y));
   
    for (int i = 0; i < 12; i++)
    {
      if (sprite != null)
      {
        sprite.transform.localPosition = Vector3.MoveTowards (sprite.transform.localPosition, 
          ManagerMono.TileWorldPositions[gridPos.x, gridPos.y], 35.0f);
      }
      // The eaten model is destroyed on the last three steps.
      if (i > 8)
      {
        if (oldGo != null)
        {
          GameObject.Destroy (oldGo);
        }
      }
      yield return new WaitForFixedUpdate();
    }
    // The leech takes the target cell only if that cell is still occupied; otherwise position
    // keeps its old value, and the row check below runs either way.
    if (ManagerMono.Tiles[gridPos.x, gridPos.y] != null)
    {
      ManagerMono.Tiles[gridPos.x, gridPos.y] = this;
      position = gridPos;
    }
    if (position.y >= 9)
    {
      script.StartCoroutine (MultiplyEveryWhereCo());
    }
  }

  public IEnumerator DoJumpEffectWithLeaveBehindCo (List<GridPosition> gridPositions)
  {
    // Each call eats one random remaining cell and hands the shortened list to a new leech, so the
    // chain runs once per collected position and ends the level when the list is empty.
    if (gridPositions.Count > 0)
    {
      script.StartCoroutine (CameraShakeCo());

      int randomPos = UnityEngine.Random.Range(0, gridPositions.Count);

      GridPosition gridPos = gridPositions[randomPos];

      AudioManagerMono.Instance.PlayLeechEffect();
      
      var go = ManagerMono.Tiles[gridPos.x, gridPos.y].GetModel();
      
      // The successor is built at the target's world and grid position but stored in this leech's
      // slot; after the leap it is copied into the target slot.
      ManagerMono.Tiles[position.x, position.y] = new LeechTile (ManagerMono.TileWorldPositions[gridPos.x, gridPos.y], 
        Quaternion.identity, TileDimensions, new GridPosition (gridPos.x, gridPos.y));
      
      // Two growth steps and two shrink steps of 0.4 cancel out, while the sprite moves up to 212
      // units per step toward the target.
      for (int i = 0; i < 4; i++)
      {
        if (sprite != null)
        {
          if (i < 2)
          {
            sprite.transform.localScale += new Vector3 (0.4f, 0.4f, 0.0f);            
          }
          else
          {
            sprite.transform.localScale -= new Vector3 (0.4f, 0.4f, 0.0f);
          }
          
          sprite.transform.localPosition = Vector3.MoveTowards (sprite.transform.localPosition, 
            ManagerMono.TileWorldPositions[gridPos.x, gridPos.y], 212.0f);
        }
        yield return new WaitForSeconds(0.01f);
      }

      script.StartCoroutine (EatTileCo (go));

      ManagerMono.Tiles[gridPos.x, gridPos.y] = ManagerMono.Tiles[position.x, position.y];
      gridPositions.RemoveAt(randomPos);

      ((LeechTile)ManagerMono.Tiles[gridPos.x, gridPos.y]).isGameOver = true;
      script.StartCoroutine (((LeechTile)ManagerMono.Tiles[gridPos.x, gridPos.y]).DoJumpEffectWithLeaveBehindCo(gridPositions));
    }
    else
    {
      script.StartCoroutine (ManagerMono.Instance.EndLevel (false, false, true));
    }
  }

  IEnumerator EatTileCo (GameObject go)
  {
    AudioManagerMono.Instance.PlayLeechEffect();
    // 34 steps of 0.03 shrink the model by 1.02 in total; if the model is gone, the loop finishes
    // without waiting.
    for (int i = 0; i < 34; i++)
    {
      if (go != null)
      {
        go.transform.localScale -= new Vector3 (0.03f, 0.03f, 0.0f);
        yield return new WaitForFixedUpdate();
      }
    }
  }
  
  public override void DoEffect()
  {
    // Leeches from the end-of-level chain never move. Otherwise, a hit since the last turn sends
    // the leech to row y-1 and clears the flag, and without a hit it moves to row y+1.
    if (!isGameOver)
    {
      if (gotHit)
      {
        JumpUp();
        gotHit = false;
      }
      else
      {
        JumpDown();
      }
    }
  }
}
