/*
 * A bomb tile built from two colour ids. It wobbles sideways until its model is gone and explodes
 * once when DoEffect is called. The blast first checks its eight neighbours for another bomb to
 * widen its radius, then walks the square around itself. Other bombs and Thunder tiles are scored
 * and set off at once, frosted Normal tiles are only unfrosted, and every other removable tile is
 * scored and queued. The bomb clears its own cell and sprite before passing the queue to
 * ManagerMono.RemoveTiles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BombRemoverTile : Tile
{
	private bool _hasDoneEffect;
	/// <summary>
	/// Half-width of the blast square: 1 covers the 8 surrounding cells, and 2 covers 24.
	/// </summary>
	public int ExplosionRadius = 1;

	public BombRemoverTile(Vector3 pos, Quaternion rot, float scale, GridPosition gridPos, int color1, int color2) : base(pos, rot, scale, gridPos)
	{
		config = new TileConfig(TileTypes.BombRemover);
		sprite.spriteName = GetBombSpriteFromColors(color1, color2);
		spriteBaseName = sprite.spriteName;
		AudioManagerMono.Instance.PlayBombPlaced();
		ManagerMono.CreatePowerupPlacedEffectAtPos(this);
		ManagerMono.Instance.StartCoroutine(PulseCo());
	}

	private string GetBombSpriteFromColors(int color1, int color2)
	{
		string bombId = "Bomb" + color1.ToString() + color2.ToString();
		// The lower id goes first so both colour orders share one sprite. Example: colours 3 and 1
		// give Bomb13.
		if(color2 < color1)
		{
			bombId = "Bomb" + color2.ToString() + color1.ToString();
		}
		return bombId;
	}
	
	private IEnumerator PulseCo()
	{
		// Each cycle moves the model right 2 steps, left 4, right 4, left 4 and right 2, each step
		// 0.7 units. It swings between +1.4 and -1.4, ends where it began, then pauses for one
		// second.
		while(GetModel() != null)
		{
			{
				for(int i = 0; i < 2; i++)
				{
					if(GetModel() != null)
					{
						GetModel().transform.localPosition += new Vector3(0.7f, 0f, 0f);
						yield return new WaitForFixedUpdate();
					}
				}
			}
			{
				for(int i = 0; i < 4; i++)
				{
					if(GetModel() != null)
					{
						GetModel().transform.localPosition -= new Vector3(0.7f, 0f, 0f);
						yield return new WaitForFixedUpdate();
					}
				}
			}
			{
				for(int i = 0; i < 4; i++)
				{
					if(GetModel() != null)
					{
						GetModel().transform.localPosition += new Vector3(0.7f, 0f, 0f);
						yield return new WaitForFixedUpdate();
					}
				}
			}
			{
				for(int i = 0; i < 4; i++)
				{
					if(GetModel() != null)
					{
						GetModel().transform.localPosition -= new Vector3(0.7f, 0f, 0f);
						yield return new WaitForFixedUpdate();
					}
				}
			}
			{
				for(int i = 0; i < 2; i++)
				{
					if(GetModel() != null)
					{
						GetModel().transform.localPosition += new Vector3(0.7f, 0f, 0f);
						yield return new WaitForFixedUpdate();
					}
				}
			}
			{
				yield return new WaitForSeconds(1f);
			}
		}
	}
		
	public override void DoEffect()
	{
		if(_hasDoneEffect == false)
		{
			ManagerMono.WaitForEffect(1f);
			// Set before any neighbour's DoEffect is called, so a bomb set off by this one that
			// reaches back to this tile returns at once instead of recursing.
			_hasDoneEffect = true;
			ManagerMono.Instance.ShakeCamera();
			AudioManagerMono.Instance.PlayBombBlast();
			for(int i = -1; i <= 1; i++)
			{
				for(int j = -1; j <= 1; j++)
				{
					if(i == 0 && j == 0)
					{
						continue;
					}
					// The test y + j > 0 excludes row 0. The break only leaves the inner column
					// loop, which is enough because radius 2 is already set.
					if(GetPosition().x + i >= 0 && GetPosition().x + i < Tile.MaxCount.x && GetPosition().y + j > 0 && GetPosition().y + j < Tile.MaxCount.y)
					{
						if(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j] != null)
						{
							if(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetConfig().type == TileTypes.BombRemover)
							{
								ExplosionRadius = 2;
								break;
							}
						}
					}
				}
			}

			GameObject effect = MonoBehaviour.Instantiate(Resources.Load("Prefabs/Particles/BombBlastEffect"), 
			         ManagerMono.TileWorldPositions[GetPosition().x, GetPosition().y], Quaternion.identity) as GameObject;

			if(ExplosionRadius == 2)
			{
				effect.particleSystem.startSize = 1.4f;
			}
			effect.renderer.material.shader = Shader.Find("Mobile/Particles/Additive");
			effect.renderer.material.mainTexture = (Texture)Resources.Load("Sources/NewSources/GameTiles/" + GetSpriteBaseName());

			List<Tile> TilesToRemove = new List<Tile>();
			for(int i = -ExplosionRadius; i <= ExplosionRadius; i++)
			{
				for(int j = -ExplosionRadius; j <= ExplosionRadius; j++)
				{
					if(i == 0 && j == 0)
					{
						continue;
					}
					if(GetPosition().x + i >= 0 && GetPosition().x + i < Tile.MaxCount.x && GetPosition().y + j > 0 && GetPosition().y + j < Tile.MaxCount.y)
					{
						if(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j] != null)
						{
							if(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetConfig().type == TileTypes.Generator ||
							   ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetConfig().type == TileTypes.None)
							{
								continue;
							}
							// Bombs and Thunder tiles score a flat 250 and run their own DoEffect
							// right away instead of joining the removal list. A chained bomb
							// always blasts with radius 2.
							if(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetConfig().type == TileTypes.Thunder || ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetConfig().type == TileTypes.BombRemover)
							{
								Player.AddPoints(250, true, ManagerMono.TileWorldPositions[ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetPosition().x, ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetPosition().y]);
								if(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetConfig().type == TileTypes.BombRemover)
								{
									((BombRemoverTile)ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j]).ExplosionRadius = 2;
								}
								ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].DoEffect();
							}
							else
							{
								if(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetConfig().type == TileTypes.Normal)
								{
									// A frosted Normal tile loses its frost and stays on the board
									// without scoring points.
									if(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].GetEffectStatus() == TileEffectStatus.Frosted)
									{
										ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].UnfrostTheTile(true);
										continue;
									}
								}
								if(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].IsSuperTile())
								{
									Player.AddPoints(5000, true, ManagerMono.TileWorldPositions[GetPosition().x + i, GetPosition().y + j]);
								}
								else
								{
									// Random.Range with int bounds excludes 160, so the base score
									// is 80 to 159 before the multiplier. Example: 100 times 1.5
									// gives 150 after the int cast.
									Player.AddPoints((int)(Random.Range(80, 160) * ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j].PointsMultiplier), 
									                 true, 
									                 ManagerMono.TileWorldPositions[GetPosition().x + i, GetPosition().y + j]);
								}
								TilesToRemove.Add(ManagerMono.Tiles[GetPosition().x + i, GetPosition().y + j]);
							}
						}
					}
				}
			}
			// Removes whatever tile occupies this bomb's cell and destroys the sprite object
			// before the queued neighbours go to RemoveTiles.
			if(ManagerMono.Tiles[GetPosition().x, GetPosition().y] != null)
			{
				ManagerMono.Tiles[GetPosition().x, GetPosition().y].Remove(true);
			}
			if(GetSprite() != null)
			{
				MonoBehaviour.Destroy(GetSprite().gameObject);
			}
			ManagerMono.RemoveTiles(TilesToRemove, 0.25f, true);
		}
	}
}
