using System.Collections;
using UnityEngine;

/// <summary>
/// BlackHoleTile's shot: flies to the target tile, then shows black matter on it and destroys
/// itself.
/// </summary>
public class BlackMatterEffectMono : MonoBehaviour
{
	private Vector3 target;

	private Transform myTransform;

	private float movespeed = 600f;

	private GridPosition gridPos;

	/// <summary>
	/// Must be called right after spawning, because Update uses myTransform, which is only set
	/// here.
	/// </summary>
	public void SetScriptVariables(Vector3 target, GridPosition pos)
	{
		myTransform = transform;
		this.target = target;
		gridPos = pos;
		StartCoroutine(DoEffectCo());
	}

	private IEnumerator DoEffectCo()
	{
		// Lands within the 0.7 s that BlackHoleTile blocks input for. BlackHoleTile has already
		// set the tile's status, so a tile that lost it meanwhile (broken, or another tile fell
		// in) is left alone.
		yield return new WaitForSeconds(0.5f);
		Tile tile = ManagerMono.Tiles[gridPos.x, gridPos.y];
		if (tile != null && tile.GetEffectStatus() == TileEffectStatus.BlackMatter)
		{
			tile.BlackMatterTheTile(true);
		}
		Object.Destroy(gameObject);
	}

	private void Update()
	{
		myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, target, Time.deltaTime * movespeed);
	}
}
