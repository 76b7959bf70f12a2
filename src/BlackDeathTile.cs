/*
 * An enemy tile that reacts to batches of removed tiles and, on its turns, spreads its own type to
 * a neighbouring Normal tile. CheckIfShouldDestroy counts the distinct colour ids among removed
 * Normal tiles, picks a damage path, and routes hits through HitEnemy, which scores, adds to the
 * enemy-break achievement total and removes the tile. IncrementTurnCount and DoEffect share
 * turnCount: turns raise it, and DoEffect resets it to 0 whenever its spread condition passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlackDeathTile : Tile
{
	/// <summary>
	/// Turn counter read by DoEffect; it starts at 1, and the spread resets it to 0.
	/// </summary>
	private int turnCount;
	private int timesHit;
	private int timesHitToKill;
	
	public BlackDeathTile(Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base(pos, rot, scale, gridPos)
	{
		config = new TileConfig(TileTypes.BlackDeath);
		sprite.spriteName = "BlackDeath";
		spriteBaseName = sprite.spriteName;
		turnCount = 1;
		
		timesHit = 0;
		timesHitToKill = 1;
	}

	public override void CheckIfShouldDestroy(List<Tile> tilesRemoved)
	{
		// Holds the distinct colour ids across removed Normal tiles. Each tile adds one diagonal
		// pair. Example: tiles with slot ids (0,0) and (0,3) give {0,3}, a count of 2, which takes
		// the two-damage path.
		List<int> setColors = new List<int>();
		for(int i = 0; i < tilesRemoved.Count; i++)
		{
			if(tilesRemoved[i] != null && tilesRemoved[i].GetConfig().type == TileTypes.Normal)
			{
				// An id of -1 in slot 0 means the colours sit in slots 1 and 3; otherwise slots 0
				// and 2 hold them.
				if(tilesRemoved[i].GetConfig().colors[0].id == -1)
				{
					if(!setColors.Contains(tilesRemoved[i].GetConfig().colors[1].id))
					{
						setColors.Add(tilesRemoved[i].GetConfig().colors[1].id);
					}
					if(!setColors.Contains(tilesRemoved[i].GetConfig().colors[3].id))
					{
						setColors.Add(tilesRemoved[i].GetConfig().colors[3].id);
					}
				}
				else
				{
					if(!setColors.Contains(tilesRemoved[i].GetConfig().colors[0].id))
					{
						setColors.Add(tilesRemoved[i].GetConfig().colors[0].id);
					}
					if(!setColors.Contains(tilesRemoved[i].GetConfig().colors[2].id))
					{
						setColors.Add(tilesRemoved[i].GetConfig().colors[2].id);
					}
				}
			}
		}

		// With two or fewer colours, every adjacent removed tile deals 2 damage until the enemy is
		// killed. Otherwise only the first adjacent one deals 1. Since timesHitToKill is 1, any
		// adjacent removal kills.
		if(setColors.Count <= 2)
		{
			for(int i = 0; i < tilesRemoved.Count && timesHit < timesHitToKill; i++)
			{
				// A removed tile counts as adjacent when it is at most one step away in the same
				// row or the same column. Diagonal tiles never count, and the tile's own cell also
				// matches.
				if(Mathf.Abs(tilesRemoved[i].GetPosition().x - position.x) <= 1 && tilesRemoved[i].GetPosition().y == position.y ||
				   Mathf.Abs(tilesRemoved[i].GetPosition().y - position.y) <= 1 && tilesRemoved[i].GetPosition().x == position.x)
				{
					HitEnemy(2);
				}
			}
		}
		else
		{
			for(int i = 0; i < tilesRemoved.Count; i++)
			{
				if(Mathf.Abs(tilesRemoved[i].GetPosition().x - position.x) <= 1 && tilesRemoved[i].GetPosition().y == position.y ||
				   Mathf.Abs(tilesRemoved[i].GetPosition().y - position.y) <= 1 && tilesRemoved[i].GetPosition().x == position.x)
				{
					HitEnemy(1);
					// Leaving at the first adjacent tile caps a many-colour batch at 1 damage per
					// call.
					break;
				}
			}
		}
	}

	private void HitEnemy(int damage)
	{
		timesHit += damage;
		ManagerMono.Instance.EnemyGotHit(sprite);

		if(timesHit >= timesHitToKill)
		{
			Player.AddPoints(ManagerMono.ScoreForKillingBlackDeath, true, ManagerMono.TileWorldPositions[position.x, position.y]);
			AchievementManager.AddToBreakEnemyAchievementTotal();
			Remove(true);
		}
		else
		{
			UpdateEnemyGraphic();
		}
	}

	private void UpdateEnemyGraphic()
	{
		
	}

	public override void IncrementTurnCount()
	{
		turnCount++;
	}

	public override void DoEffect()
	{
		// && binds tighter than ||. At 0 the spread has a 20% chance, at 1 it never fires, and
		// above 1 it always fires. Example: the tile is built at 1, so DoEffect does nothing until
		// IncrementTurnCount lifts it to 2.
		if(turnCount < 1 && Random.value < 0.2f || turnCount > 1)
		{
			List<GridPosition> availableTiles = new List<GridPosition>();
			for(int i = -1; i <= 1; i++)
			{
				for(int j = -1; j <= 1; j++)
				{
					// Keeps only same-row or same-column offsets: the four orthogonal neighbours
					// plus the centre. The centre passes the filter only if it holds a Normal tile
					// that is not under an effect.
					if(i == 0 || j == 0)
					{
						if(position.x + i >= 0 && position.x + i < MaxCount.x && position.y + j >= ManagerMono.ExtraTilesAboveCount && position.y + j < MaxCount.y &&
						   ManagerMono.Tiles[position.x + i, position.y + j] != null &&
						   ManagerMono.Tiles[position.x + i, position.y + j].GetConfig().type == TileTypes.Normal &&
						   !ManagerMono.IsTileUnderEffect(ManagerMono.Tiles[position.x + i, position.y + j]))
						{
							availableTiles.Add(new GridPosition(position.x + i, position.y + j));
						}
					}
				}
			}
			if(availableTiles.Count > 0)
			{
				ManagerMono.WaitForEffect(0.7f);
				
				int index = Random.Range(0, availableTiles.Count);
				ManagerMono.Tiles[availableTiles[index].x, availableTiles[index].y].GetConfig().type = TileTypes.BlackDeath;
				AudioManagerMono.Instance.PlayBlackDeathEffect();
				
				GameObject effect = MonoBehaviour.Instantiate(Resources.Load("Prefabs/BlackDeathEffect"), 
				                                              model.transform.localPosition + Vector3.back * 2f, Quaternion.identity) as GameObject;
				effect.GetComponent<BlackDeathEffectMono>().SetScriptVariables(ManagerMono.Tiles[availableTiles[index].x, availableTiles[index].y].GetModel().transform.localPosition, availableTiles[index]);
			}
			// The reset happens even when no candidate was found, so a blocked spread still uses
			// up the turn.
			turnCount = 0;
		}
	}
}
