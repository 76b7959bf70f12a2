/*
 * Implements a lightning power-up tile that fires in one direction. The constructor stores the
 * direction, turns the model to face it, attaches a red glow and starts a pulsing coroutine. On
 * its first DoEffect call the tile walks its row or column outward in that direction and sends a
 * bolt to the board edge. It then hands the tiles it found to RemoveTilesEffectCo, which scores
 * and clears them one at a time, clears the tile's own cell and asks the board to check for
 * falling tiles. Both coroutines run on ManagerMono.Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThunderShootTile : Tile
{
	/// <summary>
	/// Set on the first DoEffect call so that later calls do nothing. This matters because another
	/// thunder tile's removal pass calls DoEffect on any Thunder-type tile it reaches.
	/// </summary>
	private bool _hasDoneEffect;
	/// <summary>
	/// Only the sign of each axis is read, and x is tested before y, so (1, 1) acts as plain right.
	/// </summary>
	private Vector2 direction;
	/// <summary>
	/// Seconds waited after each occupied cell is handled, so ten tiles take at least 0.17 s.
	/// </summary>
	private float timeBetweenTileRemoves = 0.017f;
	
	public ThunderShootTile(Vector3 pos, Quaternion rot, float scale, GridPosition gridPos, Vector2 direction) : base(pos, rot, scale, gridPos)
	{
		// The tile reports the Thunder type rather than a type of its own. So when another thunder
		// effect reaches it, it takes the 250-point chain path and has its DoEffect run instead of
		// being removed.
		config = new TileConfig(TileTypes.Thunder);
		
		sprite.spriteName = "ThunderShoot";
		spriteBaseName = sprite.spriteName;
		
		AudioManagerMono.Instance.PlayThunderPlaceSound();
		
		ManagerMono.Instance.StartCoroutine(PulseCo());
		
		// Kept for DoEffect; the orientation call below reads the parameter directly.
		this.direction = direction;
		CreateDirectionThunderTile(direction);
	}
	
	private void CreateDirectionThunderTile(Vector2 direction)
	{
		GameObject directionThunder = Object.Instantiate(ManagerMono.PlacePowerupEffectPrefab, ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y], Quaternion.identity) as GameObject;
		directionThunder.renderer.material.shader = Shader.Find("Mobile/Particles/Additive");
		directionThunder.renderer.material.mainTexture = ManagerMono.Instance.ThunderShootTex;
		directionThunder.renderer.material.color = Color.red;
		directionThunder.GetComponent<PlacePowerupEffectMono>().TransformToFollow = GetModel().transform;
		
		// Direction maps to a z rotation: right 270, left 90, +y 180, -y 0. A zero vector keeps 0,
		// the same as -y.
		float angle = 0f;
		if(direction.x > 0f)
		{
			angle = 270;
		}
		else if(direction.x < 0f)
		{
			angle = 90f;
		}
		else if(direction.y > 0f)
		{
			angle = 180f;
		}
		else if(direction.y < 0f)
		{
			angle = 0f;
		}
		model.transform.eulerAngles = new Vector3(0f, 0f, angle);
	}
	
	private IEnumerator PulseCo()
	{
		// One pulse grows the model by 4 steps of 0.1 (+0.4), then shrinks it by 8 steps of 0.05
		// (-0.4), one fixed update per step, so the scale is back where it began before the 1 s
		// pause. Once the model is gone, the inner ifs skip without yielding, and the loop ends
		// after that pause.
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
			
			AudioManagerMono.Instance.PlayThunderShootEffectSound();
			
			ManagerMono.Instance.ShakeCamera();

			// Only the branch that matches direction gives this bolt an end point. With a zero
			// direction the bolt never gets a StartThunderEffect call, and the list stays empty.
			GameObject thunderEffect =  ManagerMono.PoolManager.SpawnThunderParticle(ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y], Quaternion.identity, 2, true);
			
			List<Tile> tempTileList = new List<Tile>();
			// Each branch starts at the neighbouring cell and works outward, nearest first. It
			// collects every tile whose type is neither Generator nor None; empty cells are
			// skipped but do not stop the scan.
			if(direction.x < 0f)
			{
				int endX = 0;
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
									tempTileList.Add(ManagerMono.Tiles[x, GetPosition().y]);
									endX = x;
								}
							}
						}
					}
					// endX ends on the last cell scanned, the board edge, whatever that cell holds,
					// so the bolt always reaches the edge.
					endX = x;
				}
				thunderEffect.GetComponent<ThunderEffectMono>().StartThunderEffect(ManagerMono.TileWorldPositions[endX, GetPosition().y]);
			}
			else if(direction.x > 0f)
			{
				// Starts at the tile's own column, so on the right edge, where the loop never
				// runs, the bolt ends on the tile itself. The left branch's 0 start gives the same
				// result at the left edge.
				int endX = GetPosition().x;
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
									tempTileList.Add(ManagerMono.Tiles[x, GetPosition().y]);
									endX = x;
								}
							}
						}
					}
					endX = x;
				}
				thunderEffect.GetComponent<ThunderEffectMono>().StartThunderEffect(ManagerMono.TileWorldPositions[endX, GetPosition().y]);
			}
			else if(direction.y < 0f)
			{
				int endY = GetPosition().y;
				// The scan stops at ExtraTilesAboveCount, so rows with a lower index are never
				// hit. A tile on that row has a bolt that ends on its own cell.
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
									tempTileList.Add(ManagerMono.Tiles[GetPosition().x, y]);
									endY = y;
								}
							}
						}
					}
					endY = y;
				}
				thunderEffect.GetComponent<ThunderEffectMono>().StartThunderEffect(ManagerMono.TileWorldPositions[GetPosition().x, endY]);
			}
			else if(direction.y > 0f)
			{
				int endY = GetPosition().y;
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
									tempTileList.Add(ManagerMono.Tiles[GetPosition().x, y]);
									endY = y;
								}
							}
						}
					}
					endY = y;
				}
				thunderEffect.GetComponent<ThunderEffectMono>().StartThunderEffect(ManagerMono.TileWorldPositions[GetPosition().x, endY]);
			}
			
			// A second effect object with a blended shader marks the tile's cell. Unlike the
			// placement glow, it is given no transform to follow.
			GameObject thunderEffectTile = Object.Instantiate(ManagerMono.PlacePowerupEffectPrefab, ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y], Quaternion.identity) as GameObject;
			thunderEffectTile.renderer.material.shader = Shader.Find("Mobile/Particles/VertexLit Blended");
			thunderEffectTile.renderer.material.mainTexture = ManagerMono.Instance.ThunderShootTileTex;
			
			ManagerMono.Instance.StartCoroutine(RemoveTilesEffectCo(tempTileList));
		}
	}

	private IEnumerator RemoveTilesEffectCo(List<Tile> tilesToRemove)
	{
		// The fixed bonus is paid before any scanned tile is handled.
		Player.AddPoints(ManagerMono.ScoreForUsingThunderShoot, true, ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y]);
		
		// Counted before the loop, so the prompt includes chained Thunder and BombRemover tiles,
		// and tiles whose cell is already empty when reached.
		int tileCount = tilesToRemove.Count;
		
		for(int i = 0; i < tilesToRemove.Count; i++)
		{
			// Each stored tile is looked up again by position, because an earlier chained effect
			// may already have cleared that cell. Empty cells are passed over without the delay.
			if(ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y] != null)
			{
				// Thunder and BombRemover tiles are not removed here. They earn 250 points and run
				// their own DoEffect, and a BombRemover first has its radius set to 2.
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
						
						// The score rises with list position: (i * 12) * PointsMultiplier + 12. So
						// i = 0 gives 12, and i = 3 with multiplier 2 gives 36 * 2 + 12 = 84.
						Player.AddPoints((i * 12)*ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].PointsMultiplier + 12, true, ManagerMono.TileWorldPositions[ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetPosition().x, ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].GetPosition().y]);
					}
					
					ManagerMono.Tiles[tilesToRemove[i].GetPosition().x, tilesToRemove[i].GetPosition().y].Remove(true);
				}
				
				yield return new WaitForSeconds(timeBetweenTileRemoves);
			}
		}
		
		// Once every listed tile is handled, the occupant of the tile's own cell is removed and
		// its sprite object destroyed.
		if(ManagerMono.Tiles[GetPosition().x, GetPosition().y] != null)
		{
			ManagerMono.Tiles[GetPosition().x, GetPosition().y].Remove(true);
		}
		
		if(GetSprite() != null)
			Object.Destroy(GetSprite().gameObject);
		
		yield return new WaitForSeconds(0.5f);
		
		ManagerMono.ShowPromptForTilesRemoved(tileCount, 0.8f);
		
		// Falling is checked last, after the 0.5 s wait and the prompt, so no tile drops while
		// this pass is still removing.
		ManagerMono.CheckAllTilesForFalling();
	}
}
