/*
 * Glides a tile visual toward a target each frame. After half a second it writes a BlackDeath tile
 * into the grid cell and destroys itself; SetScriptVariables starts this.
 */
using System.Collections;
using UnityEngine;

public class BlackDeathEffectMono : MonoBehaviour
{
	private Vector3 target;

	private Transform myTransform;

	/// <summary>
	/// Local units per second, scaled by deltaTime in Update.
	/// </summary>
	private float movespeed = 600f;

	private GridPosition gridPos;

	public void SetScriptVariables(Vector3 target, GridPosition pos)
	{
		myTransform = transform;
		this.target = target;
		renderer.material.mainTexture = (Texture)Resources.Load("Sources/NewSources/GameTiles/BlackDeath");
		gridPos = pos;
		StartCoroutine(DoEffectCo());
	}

	private IEnumerator DoEffectCo()
	{
		yield return new WaitForSeconds(0.5f);
		ManagerMono.OverrideTile(TileTypes.BlackDeath, gridPos);
		Object.Destroy(gameObject);
	}

	private void Update()
	{
		myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, target, Time.deltaTime * movespeed);
	}
}
