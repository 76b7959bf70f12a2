using System;
using System.Collections.Generic;
using UnityEngine;

public class VintageTile : Tile
{
	private int turnCount;

	private int timesHit;
	private int timesHitToKill;

	private string normalSpriteName;
	private string damagedSpriteName;



	public VintageTile (Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base(pos, rot, scale, gridPos)
	{
		config = new TileConfig (TileTypes.Vintage);
		sprite.spriteName = "Vintage0";
		spriteBaseName = sprite.spriteName;
		// Starting at 3 means the first increment already reaches the 4 that DoEffect waits for.
		turnCount = 3;
		timesHit = 0;
		timesHitToKill = 10;
	}

	// LOOP ThroughTilesRemoved, for each removed tile to the
	// left/right/up/down of the enemy, hit it on the counter.
	// Damage is 2 per adjacent tile if the removed tiles hold two colors or fewer,
	// otherwise the enemy is hit once for 1.
	// DESTROY once timesHit reaches timesHitToKill.
	public override void CheckIfShouldDestroy(List<Tile> tilesRemoved)
	{
		// Distinct color ids over the removed Normal tiles; two or fewer earns the stronger hit.
		List<int> cornerColors = new List<int>();
		
		for (int i = 0; i < tilesRemoved.Count; i++)
		{
			if(tilesRemoved[i] != null && tilesRemoved[i].GetConfig().type == TileTypes.Normal)
			{
				// When the North id is -1, the East and West colors are read instead of North and
				// South.
				if(tilesRemoved[i].GetConfig().colors[0].id == -1)
				{
					if(!cornerColors.Contains(tilesRemoved[i].GetConfig().colors[(int)TileDirections.East].id))
						cornerColors.Add(tilesRemoved[i].GetConfig().colors[(int)TileDirections.East].id);
					
					if(!cornerColors.Contains(tilesRemoved[i].GetConfig().colors[(int)TileDirections.West].id))
						cornerColors.Add(tilesRemoved[i].GetConfig().colors[(int)TileDirections.West].id);
				}
				else
				{
					if(!cornerColors.Contains(tilesRemoved[i].GetConfig().colors[(int)TileDirections.North].id))
						cornerColors.Add(tilesRemoved[i].GetConfig().colors[(int)TileDirections.North].id);
					
					if(!cornerColors.Contains(tilesRemoved[i].GetConfig().colors[(int)TileDirections.South].id))
						cornerColors.Add(tilesRemoved[i].GetConfig().colors[(int)TileDirections.South].id);
				}
			}
		}
		
		if(cornerColors.Count <= 2)
		{
			// Two damage per adjacent removed tile, so two adjacent tiles deal 4; the loop stops
			// once timesHit reaches timesHitToKill.
			for (int i = 0; i < tilesRemoved.Count && timesHit < timesHitToKill; i++)
			{
				// Adjacent means same row within one column or same column within one row, which
				// also covers the vintage's own cell.
				if((Mathf.Abs(tilesRemoved[i].GetPosition().x - this.position.x) <= 1 && tilesRemoved[i].GetPosition().y == this.position.y)
				   || (Mathf.Abs(tilesRemoved[i].GetPosition().y - this.position.y) <= 1 && tilesRemoved[i].GetPosition().x == this.position.x))
				{
					this.HitEnemy(2);
				}
			}
		}
		else
		{
			// With more than two colors only one hit of 1 is dealt, however many removed tiles are
			// adjacent.
			for (int i = 0; i < tilesRemoved.Count; i++)
			{
				if((Mathf.Abs(tilesRemoved[i].GetPosition().x - this.position.x) <= 1 && tilesRemoved[i].GetPosition().y == this.position.y)
				   || (Mathf.Abs(tilesRemoved[i].GetPosition().y - this.position.y) <= 1 && tilesRemoved[i].GetPosition().x == this.position.x))
				{
					this.HitEnemy(1);
					break;
				}
			}
		}
	}

	// Check to see if destroyed. If not update graphic for this.
	private void HitEnemy(int damage)
	{
		timesHit += damage;
		ManagerMono.Instance.EnemyGotHit(sprite);
		
		if(timesHit >= timesHitToKill)
		{
			Player.AddPoints(ManagerMono.ScoreForKillingTheVintage, true, ManagerMono.TileWorldPositions[position.x, position.y]);
			AchievementManager.AddToBreakEnemyAchievementTotal();
			Remove(true);
		}
		else
		{
			UpdateEnemyGraphic();
		}
	}
	
	/// Update Enemy Graphic - Gets damaged graphic constructed by number of times hit.
	private void UpdateEnemyGraphic()
	{
		int graphicId = 0;
		// Hits of 2 from zero give 2, 4, 6, 8 and so Vintage2 to Vintage5; a count outside 1 to 9
		// falls back to Vintage0.
		switch(timesHit)
		{
		case 1:
			graphicId = 1;
			break;
		case 2:
		case 3:
			graphicId = 2;
			break;
		case 4:
		case 5:
			graphicId = 3;
			break;
		case 6:
		case 7:
			graphicId = 4;
			break;
		case 8:
		case 9:
			graphicId = 5;
			break;
		}
		
		sprite.spriteName = "Vintage" + graphicId;
	}

	public override void IncrementTurnCount()
	{
		turnCount ++;
	}

	public override void DoEffect ()
	{
		// If the turn count has reached 4
		// 	   Loop through each tile surrounding the vintage. If its a normal tile not under an effect, put it in list.
		// 	   Make a noise pollution particle effect for each tile in the list.
		//     Set turn back to 0.
		
		if(turnCount >= 4)
		{
			List<GridPosition> surroundingTiles = new List<GridPosition>();
			for(int xOffset = -1; xOffset <= 1; xOffset++)
			{
				for(int yOffset = -1; yOffset <= 1; yOffset++)
				{
					// Covers the 3 by 3 block around the vintage, clipped to the board and to rows
					// from ExtraTilesAboveCount on.
					if(this.position.x + xOffset >= 0 && this.position.x + xOffset < Tile.MaxCount.x 
					   && this.position.y + yOffset >= ManagerMono.ExtraTilesAboveCount && this.position.y + yOffset < Tile.MaxCount.y 
					   && ManagerMono.Tiles[this.position.x + xOffset, this.position.y + yOffset] != null
					   && ManagerMono.Tiles[this.position.x + xOffset, this.position.y + yOffset].IsNormalTile()
					   && ManagerMono.Tiles[this.position.x + xOffset, this.position.y + yOffset].IsNotUnderEffect())
					{
						surroundingTiles.Add(new GridPosition(this.position.x + xOffset, this.position.y + yOffset));
					}
				}
			}
			
			if(surroundingTiles.Count > 0)
			{
				// One wait covers all the effects, which are spawned together.
				ManagerMono.WaitForEffect(1f);
				
				for (int j = 0; j < surroundingTiles.Count; j++) 
				{
					GameObject effectGO = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/VintageEffect"), model.transform.localPosition + Vector3.back * 2, Quaternion.identity) as GameObject;
					effectGO.GetComponent<VintageParticleEffectMono>().SetScriptVariables(ManagerMono.Tiles[surroundingTiles[j].x,surroundingTiles[j].y].GetModel().transform.localPosition, surroundingTiles[j], sprite.spriteName);
				}
				
				AudioManagerMono.Instance.PlayVintageEffect();
			}
			// Resets even when no neighbour qualified, so that cycle passes without an effect.
			turnCount = 0;
		}
	}
}
