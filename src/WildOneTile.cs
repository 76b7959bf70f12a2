using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WildOneTile : Tile
{
	private int turnCount;

	private int timesHit;
	private int timesHitToKill;



	public WildOneTile (Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base(pos, rot, scale, gridPos)
	{
		config = new TileConfig (TileTypes.WildOne);
		sprite.spriteName = "WildOne0";
		spriteBaseName = sprite.spriteName;
		// DoEffect fires once the count reaches 1, so it acts on every turn that increments it.
		turnCount = 0;
		timesHit = 0;
		timesHitToKill = 10;
		// Hosted on ManagerMono's instance; the loop ends once GetModel returns null.
		ManagerMono.Instance.StartCoroutine(SpinCo());
	}

	private IEnumerator SpinCo()
	{
		while(GetModel() != null)
		{
			if(GetModel() != null)
			{
				// 40 degrees each physics step, so the speed follows the fixed timestep rather
				// than the frame rate.
				GetModel().transform.Rotate(Vector3.forward * 40f);
				yield return new WaitForFixedUpdate();
			}
		}
		yield break;
	}
	
	// LOOP ThroughTilesRemoved, for each removed tile to the
	// left/right/up/down of the enemy, hit it on the counter.
	// Damage is 2 per adjacent tile if the removed tiles hold two colors or fewer,
	// otherwise the enemy is hit once for 1.
	// DESTROY once timesHit reaches timesHitToKill.
	public override void CheckIfShouldDestroy(List<Tile> tilesRemoved)
	{
		// Distinct color ids of the removed Normal tiles; at most two earns the stronger hit.
		List<int> cornerColors = new List<int>();
		
		for (int i = 0; i < tilesRemoved.Count; i++)
		{
			if(tilesRemoved[i] != null && tilesRemoved[i].GetConfig().type == TileTypes.Normal)
			{
				// A North id of -1 switches to reading East and West.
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
			// 2 damage for each adjacent removed tile until timesHitToKill is reached; adjacency
			// includes the wild one's own cell.
			for (int i = 0; i < tilesRemoved.Count && timesHit < timesHitToKill; i++)
			{
				if((Mathf.Abs(tilesRemoved[i].GetPosition().x - this.position.x) <= 1 && tilesRemoved[i].GetPosition().y == this.position.y)
				   || (Mathf.Abs(tilesRemoved[i].GetPosition().y - this.position.y) <= 1 && tilesRemoved[i].GetPosition().x == this.position.x))
				{
					this.HitEnemy(2);
				}
			}
		}
		else
		{
			// Otherwise a single hit of 1 is dealt, no matter how many adjacent tiles were
			// removed.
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
			Player.AddPoints(ManagerMono.ScoreForKillingWildOne, true, ManagerMono.TileWorldPositions[position.x, position.y]);
			AchievementManager.AddToBreakEnemyAchievementTotal();
			// Add a color helper prompt when you break a wild one
			PromptManagerMono.Instance.CreatePromptFromPath("Prefabs/Prompts/RgbBaby", PromptManagerMono.PromptType.RgbBaby);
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
		// Needs sprites WildOne1 to WildOne9: damage of 2 gives even counts, damage of 1 odd ones,
		// and 10 or more removes the tile first.
		sprite.spriteName = "WildOne" + timesHit;
	}

	public override void IncrementTurnCount()
	{
		turnCount ++;
	}

	public override void DoEffect ()
	{
		// Once the turn count has reached 1,
		// Loop through tiles and put all normal tiles not under an effect in a list.
		// Pick one, it will be what wild one shoots at.
		// Pick a random color and shoot it towards that tile.

		if(turnCount >= 1)
		{
			List<GridPosition> possibleTiles = new List<GridPosition>();
			for (int w = 0; w < Tile.MaxCount.x; w++) 
			{
				// Rows above ExtraTilesAboveCount are never targets.
				for (int h = ManagerMono.ExtraTilesAboveCount; h < Tile.MaxCount.y; h++) 
				{
					if(ManagerMono.Tiles[w,h] != null
					   && ManagerMono.Tiles[w,h].GetConfig().type == TileTypes.Normal
					   && ManagerMono.Tiles[w,h].GetEffectStatus() == TileEffectStatus.Inactive)
					{
						possibleTiles.Add(new GridPosition(w,h));
					}
				}
			}
			
			if(possibleTiles.Count > 0)
			{
				ManagerMono.WaitForEffect(1f);
				
				int randomTile = UnityEngine.Random.Range(0, possibleTiles.Count);
				// The integer Range excludes 5, giving 0 to 4, one per case in ShootWildOneColor.
				int colorToSplit = UnityEngine.Random.Range(0, 5);
				AudioManagerMono.Instance.PlayWildOneEffect();
				ShootColorTowardsTile(possibleTiles[randomTile], colorToSplit);
			}

			// Reset even when no tile qualified.
			turnCount = 0;
		}
	}

	

	private void ShootColorTowardsTile(GridPosition gridPos, int color)
	{
		ShootWildOneColor(position, gridPos, color);
	}

	private void ShootWildOneColor(GridPosition wildOneGridPosition, GridPosition gridPosOfTarget, int color)
	{
		Color myColor = Color.white;
		switch (color)
		{
		case 0: 
			myColor = new Color (0.95f, 0.16f, 0.16f);
			break;
		case 1: 
			myColor = new Color (0.95f, 0.96f, 0.05f);
			break;
		case 2: 						
			myColor = new Color (0.35f, 0.77f, 0.15f);
			break;
		case 3: 
			myColor = new Color (0.05f, 0.79f, 0.95f);
			break;
		case 4: 
			myColor = new Color (0.75f, 0.05f, 0.95f);
			break;
		}

		// Flash the target tile
		((NormalTile) ManagerMono.Tiles [gridPosOfTarget.x, gridPosOfTarget.y]).FlashFromWildOne (myColor);

		GameObject effectGO = UnityEngine.Object.Instantiate (ManagerMono.WildOneEffectPrefab, ManagerMono.TileWorldPositions [wildOneGridPosition.x, wildOneGridPosition.y], Quaternion.identity) as GameObject;
		effectGO.renderer.material.color = myColor;
		// The color index travels to the effect along with the tint.
		effectGO.GetComponent<WildOneEffectMono>().SetScriptVariables(ManagerMono.TileWorldPositions[gridPosOfTarget.x, gridPosOfTarget.y], gridPosOfTarget, color);
	}

}
