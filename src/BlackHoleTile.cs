/*
 * An enemy tile that needs two damage to die. It keeps an inner sprite spinning and, on its turns,
 * marks a random Normal tile anywhere on the board with the BlackMatter effect.
 * CheckIfShouldDestroy uses the same colour-count and adjacency rules as the other enemy tile: two
 * or fewer colours give 2 damage per adjacent removed tile, while more colours give 1 damage once.
 * HitEnemy either removes the tile or renames the outer sprite to show the damage taken. DoEffect
 * fires whenever turnCount is at least 1 and then resets it to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlackHoleTile : Tile
{
	private int turnCount;
	private int timesHit;
	private int timesHitToKill;

	public BlackHoleTile(Vector3 pos, Quaternion rot, float scale, GridPosition gridPos): base(pos, rot, scale, gridPos)
	{
		config = new TileConfig(TileTypes.BlackHole);
		sprite.spriteName = "BlackHoleOutside0";
		spriteBaseName = sprite.spriteName;
		spriteEffects.enabled = true;
		spriteEffects.spriteName = "BlackHoleInside";
		
		turnCount = 1;

		timesHit = 0;
		timesHitToKill = 2;

		// Runs on ManagerMono's coroutine host and turns the inner sprite 15 degrees per fixed
		// update for as long as spriteEffects is non-null.
		ManagerMono.Instance.StartCoroutine(SpinCo());
	}

	private IEnumerator SpinCo()
	{
		while(spriteEffects != null)
		{
			if(spriteEffects != null)
			{
				spriteEffects.transform.Rotate(Vector3.forward *15f);
				yield return new WaitForFixedUpdate();
			}
		}
	}

	public override void CheckIfShouldDestroy(List<Tile> tilesRemoved)
	{
		List<int> setColors = new List<int>();
		for(int i = 0; i < tilesRemoved.Count; i++)
		{
			if(tilesRemoved[i] != null && tilesRemoved[i].GetConfig().type == TileTypes.Normal)
			{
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
		
		if(setColors.Count <= 2)
		{
			// With a two-colour batch, the first adjacent tile deals 2 and reaches timesHitToKill,
			// so the loop condition blocks any further hits in that call.
			for(int i = 0; i < tilesRemoved.Count && timesHit < timesHitToKill; i++)
			{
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
					break;
				}
			}
		}
	}

	public override void IncrementTurnCount()
	{
		turnCount++;
	}

	private void HitEnemy(int damage)
	{
		timesHit += damage;
		ManagerMono.Instance.EnemyGotHit(sprite);

		if(timesHit >= timesHitToKill)
		{
			Player.AddPoints(ManagerMono.ScoreForKillingBlackHole, true, ManagerMono.TileWorldPositions[position.x, position.y]);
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
		// The sprite name follows the damage taken. The constructor's name ends in 0, and after a
		// single 1-damage hit timesHit is 1, so the name ends in 1.
		sprite.spriteName = "BlackHoleOutside" + timesHit;
	}
	
	public override void DoEffect()
	{
		// The counter starts at 1, so the first DoEffect after placement fires; after that, an
		// IncrementTurnCount is needed before it fires again.
		if(turnCount >= 1)
		{
			List<GridPosition> availableTiles = new List<GridPosition>();
			// Scans every column and every row from index ExtraTilesAboveCount up to MaxCount.y,
			// keeping Normal tiles that are not already under an effect.
			for(int i = 0; i < MaxCount.x; i++)
			{
				for(int j = ManagerMono.ExtraTilesAboveCount; j < MaxCount.y; j++)
				{
					if(ManagerMono.Tiles[i, j] != null && ManagerMono.Tiles[i, j].GetConfig().type == TileTypes.Normal && ManagerMono.Tiles[i, j].IsNotUnderEffect())
					{
						availableTiles.Add(new GridPosition(i, j));
					}
				}
			}
			if(availableTiles.Count > 0)
			{
				ManagerMono.WaitForEffect(0.7f);

				int index = Random.Range(0, availableTiles.Count);
				// The target is marked right away; the projectile launched below only receives the
				// target's model position and grid cell.
				ManagerMono.Tiles[availableTiles[index].x, availableTiles[index].y].SetEffectStatus(TileEffectStatus.BlackMatter);
				ManagerMono.Instance.StartCoroutine(DoInsideSpinAnimation());

				AudioManagerMono.Instance.PlayBlackHoleSpawn();

				ShootBlackMatterTowardsTile(position, availableTiles[index]);
			}
			turnCount = 0;
		}
	}

	private IEnumerator DoInsideSpinAnimation()
	{
		// Fifteen 72-degree steps make three full turns, layered on top of the continuous
		// 15-degree spin.
		int numberOfTimesToSpin = 15;
		for(int i = 0; i < numberOfTimesToSpin; i++)
		{
			if(spriteEffects != null)
			{
				spriteEffects.transform.Rotate(Vector3.forward * 72f);
				yield return new WaitForFixedUpdate();
			}
		}
	}

	private void ShootBlackMatterTowardsTile(GridPosition thisPosition, GridPosition gridPosOfTarget)
	{
		GameObject effect = MonoBehaviour.Instantiate(Resources.Load("Prefabs/Particles/BlackMatterEffect"),
		                                              ManagerMono.TileWorldPositions[thisPosition.x, thisPosition.y], Quaternion.identity) as GameObject;
		effect.GetComponent<BlackMatterEffectMono>().SetScriptVariables(ManagerMono.Tiles[gridPosOfTarget.x,gridPosOfTarget.y].GetModel().transform.localPosition, gridPosOfTarget);
	}
}
