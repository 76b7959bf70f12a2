/*
 * Implements a lightning power-up tile that strikes in a cross. The constructor plays a sound,
 * shows a placement effect and starts a pulsing coroutine. On its first DoEffect call the tile
 * scans left, right, up and down, and sends one bolt to each board edge. It merges the four arms
 * into one list ordered by distance and passes it to RemoveTilesEffectCo. That coroutine scores
 * and clears the tiles one at a time, clears the tile's own cell and then asks the board to check
 * for falling tiles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThunderTile : Tile
{
	/// <summary>
	/// Guards DoEffect so the effect runs only once. A crossing thunder tile's removal pass will
	/// call DoEffect on this tile again.
	/// </summary>
	private bool _hasDoneEffect;
	/// <summary>
	/// Seconds waited after each occupied cell is cleared or chained.
	/// </summary>
	private float timeBetweenTileRemoves = 0.017f;
	
	public ThunderTile(Vector3 pos, Quaternion rot, float scale, GridPosition gridPos) : base(pos, rot, scale, gridPos)
	{
		// Because the tile reports the Thunder type, another thunder effect that reaches it pays
		// 250 points and runs its DoEffect instead of removing it.
		config = new TileConfig(TileTypes.Thunder);
		
		sprite.spriteName = "Thunder";
		spriteBaseName = sprite.spriteName;
		
		AudioManagerMono.Instance.PlayThunderPlaceSound();
		ManagerMono.CreatePowerupPlacedEffectAtPos(this);
		ManagerMono.Instance.StartCoroutine(PulseCo());
	}
	
	private IEnumerator PulseCo()
	{
		// Each pulse adds 0.4 in 4 fixed-update steps and takes 0.4 off in 8, then pauses 1 s. The
		// loop ends at the first check after the model is gone.
		while(GetModel() != null)
		{
			for(int i = 0; i < 4; i++)
			{
				if(GetModel() != null)
				{
					GetModel().transform.localScale += new Vector3(0.1f, 0.1f, 0f);
					yield return new WaitForFixedUpdate();
				}
			}
			
			for(int i = 0; i < 8; i++)
			{
				if(GetModel() != null)
				{
					GetModel().transform.localScale -= new Vector3(0.05f, 0.05f, 0f);
					yield return new WaitForFixedUpdate();
				}
			}
			
			yield return new WaitForSeconds(1f);
		}
	}
	
	public override void DoEffect()
	{
		if(!_hasDoneEffect)
		{
			ManagerMono.WaitForEffect(1.7f);
			
			_hasDoneEffect = true;
			
			AudioManagerMono.Instance.PlayThunderEffectSound();
			
			ManagerMono.Instance.ShakeCamera();

			// One bolt per arm: Up goes toward lower y, Down toward higher y.
			GameObject thunderEffectUp =  ManagerMono.PoolManager.SpawnThunderParticle(ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y], Quaternion.identity, 2, false);
			GameObject thunderEffectDown =  ManagerMono.PoolManager.SpawnThunderParticle(ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y], Quaternion.identity, 2, false);
			GameObject thunderEffectLeft =  ManagerMono.PoolManager.SpawnThunderParticle(ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y], Quaternion.identity, 2, false);
			GameObject thunderEffectRight =  ManagerMono.PoolManager.SpawnThunderParticle(ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y], Quaternion.identity, 2, false);
			
			// Each arm fills its own list nearest first, so the arms can be merged by distance
			// below.
			List<Tile> tempTileList = new List<Tile>();
			List<Tile> tempTileListLeft = new List<Tile>();
			List<Tile> tempTileListRight = new List<Tile>();
			List<Tile> tempTileListUp = new List<Tile>();
			List<Tile> tempTileListDown = new List<Tile>();
			
			int leftEndX = 0;
			// Cells that are empty or hold a Generator or None tile are skipped, and the scan
			// carries on past them to the edge.
			for(int x = GetPosition().x - 1; x >= 0; x--)
			{
				if(x >= 0)
				{
					if(ManagerMono.Tiles[x, GetPosition().y] != null)
					{
						if(ManagerMono.Tiles[x, GetPosition().y].GetConfig().type != TileTypes.Generator)
						{
							if(ManagerMono.Tiles[x, GetPosition().y].GetConfig().type != TileTypes.None)
							{
								tempTileListLeft.Add(ManagerMono.Tiles[x, GetPosition().y]);
								leftEndX = x;
							}
						}
					}
				}
				// leftEndX ends on the edge cell scanned, so the bolt reaches the board edge even where
				// the cells are empty.
				leftEndX = x;
			}
			thunderEffectLeft.GetComponent<ThunderEffectMono>().StartThunderEffect(ManagerMono.TileWorldPositions[leftEndX, GetPosition().y]);
			
			// If the tile is on the right edge, the loop never runs and the right bolt ends on the
			// tile's own cell.
			int rightEndX = GetPosition().x;
			// This loop scans the right half of the row.
			for(int x = GetPosition().x + 1; x < Tile.MaxCount.x; x++)
			{
				if(x < Tile.MaxCount.x)
				{
					if(ManagerMono.Tiles[x, GetPosition().y] != null)
					{
						if(ManagerMono.Tiles[x, GetPosition().y].GetConfig().type != TileTypes.Generator)
						{
							if(ManagerMono.Tiles[x, GetPosition().y].GetConfig().type != TileTypes.None)
							{
								tempTileListRight.Add(ManagerMono.Tiles[x, GetPosition().y]);
								rightEndX = x;
							}
						}
					}
				}
				rightEndX = x;
			}
			thunderEffectRight.GetComponent<ThunderEffectMono>().StartThunderEffect(ManagerMono.TileWorldPositions[rightEndX, GetPosition().y]);
			
			int upEndY = GetPosition().y;
			// Rows with an index below ExtraTilesAboveCount are never scanned, so the up arm ends
			// at that row.
			for(int y = GetPosition().y - 1; y >= ManagerMono.ExtraTilesAboveCount; y--)
			{
				if(y >= ManagerMono.ExtraTilesAboveCount)
				{
					if(ManagerMono.Tiles[GetPosition().x, y] != null)
					{
						if(ManagerMono.Tiles[GetPosition().x, y].GetConfig().type != TileTypes.Generator)
						{
							if(ManagerMono.Tiles[GetPosition().x, y].GetConfig().type != TileTypes.None)
							{
								tempTileListUp.Add(ManagerMono.Tiles[GetPosition().x, y]);
								upEndY = y;
							}
						}
					}
				}
				upEndY = y;
			}
			thunderEffectUp.GetComponent<ThunderEffectMono>().StartThunderEffect(ManagerMono.TileWorldPositions[GetPosition().x, upEndY]);
			
			int downEndY = GetPosition().y;
			// This loop scans toward higher y up to the board bottom.
			for(int y = GetPosition().y + 1; y < Tile.MaxCount.y; y++)
			{
				if(y < Tile.MaxCount.y)
				{
					if(ManagerMono.Tiles[GetPosition().x, y] != null)
					{
						if(ManagerMono.Tiles[GetPosition().x, y].GetConfig().type != TileTypes.Generator)
						{
							if(ManagerMono.Tiles[GetPosition().x, y].GetConfig().type != TileTypes.None)
							{
								tempTileListDown.Add(ManagerMono.Tiles[GetPosition().x, y]);
								downEndY = y;
							}
						}
					}
				}
				downEndY = y;
			}
			thunderEffectDown.GetComponent<ThunderEffectMono>().StartThunderEffect(ManagerMono.TileWorldPositions[GetPosition().x, downEndY]);
			
			ManagerMono.CreateThunderPlacedEffectAtPos(this);
			
			// Each round takes the nearest remaining tile from right, left, up and down, in that
			// order. For example, arms of 3, 5, 2 and 0 give R1 L1 U1 R2 L2 U2 R3 L3 L4 L5. Tiles
			// past the ninth in any arm never join the list, so at most 36 are handled.
			for(int i = 0; i < 9; i++)
			{
				if(tempTileListRight.Count > 0)
				{
					tempTileList.Add(tempTileListRight[0]);
					tempTileListRight.RemoveAt(0);
				}
				
				if(tempTileListLeft.Count > 0)
				{
					tempTileList.Add(tempTileListLeft[0]);
					tempTileListLeft.RemoveAt(0);
				}
				
				if(tempTileListUp.Count > 0)
				{
					tempTileList.Add(tempTileListUp[0]);
					tempTileListUp.RemoveAt(0);
				}
				
				if(tempTileListDown.Count > 0)
				{
					tempTileList.Add(tempTileListDown[0]);
					tempTileListDown.RemoveAt(0);
				}
			}
			
			ManagerMono.Instance.StartCoroutine(RemoveTilesEffectCo(tempTileList));
		}
	}
	
	private IEnumerator RemoveTilesEffectCo(List<Tile> tilesToRemove)
	{
		// The fixed bonus is paid before any tile is handled.
		Player.AddPoints(ManagerMono.ScoreForUsingThunder, true, ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y]);
		
		// Taken before the loop, so it also counts chained tiles and cells already emptied by the
		// time they are reached.
		int tileCount = tilesToRemove.Count;
		
		for(int i = 0; i < tilesToRemove.Count; i++)
		{
			// The stored tile's position is read from the grid again, since a chained effect may
			// already have cleared that cell. Such cells are skipped with no delay.
			if(ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y] != null)
			{
				// Chained Thunder and BombRemover tiles earn 250 points and run their own effect
				// instead of being removed here. A BombRemover first gets radius 2.
				if(ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetConfig().type == TileTypes.Thunder || ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetConfig().type == TileTypes.BombRemover)
				{
					Player.AddPoints(250, true, ManagerMono.TileWorldPositions[ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetPosition().x, ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetPosition().y]);
					if(ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetConfig().type == TileTypes.BombRemover)
					{
						((BombRemoverTile)ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y]).ExplosionRadius = 2;
					}
					ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].DoEffect();
				}
				else
				{
					if(ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].IsSuperTile())
					{
						Player.AddPoints(5000, true, ManagerMono.TileWorldPositions[ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetPosition().x, ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetPosition().y]);
					}
					else
					{
						if(ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetConfig().type == TileTypes.Normal)
						{
							if(ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetEffectStatus() == TileEffectStatus.Frosted)
							{
								AchievementManager.AddToColdHeartedAchievementTotal(1);
							}
						}
						
						// For example, i = 5 with multiplier 1 gives 60 + 12 = 72, so later tiles
						// in the merged order score more.
						Player.AddPoints((i * 12)*ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].PointsMultiplier + 12, true, ManagerMono.TileWorldPositions[ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetPosition().x, ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetPosition().y]);
					}
					if(ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y] != null)
					{
						ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].Remove(true);
					}
				}
				
				yield return new WaitForSeconds(timeBetweenTileRemoves);
			}
		}
		
		// The tile's own cell is cleared only after every listed tile has been handled.
		if(ManagerMono.Tiles[GetPosition().x, GetPosition().y] != null)
		{
			ManagerMono.Tiles[GetPosition().x, GetPosition().y].Remove(true);
		}
		
		if(GetSprite() != null)
			Object.Destroy(GetSprite().gameObject);
		
		yield return new WaitForSeconds(0.5f);
		
		ManagerMono.ShowPromptForTilesRemoved(tileCount, 0.8f);
		
		// This runs after the 0.5 s wait and the prompt, so tiles fall only once this pass has
		// finished removing.
		ManagerMono.CheckAllTilesForFalling();
	}
}
