using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// End-of-level bonus laser, one per leftover move or second: flies to its tile along a jagged
/// path, scores and removes that tile, then destroys itself.
/// </summary>
public class EndLevelBonusLaserMono : MonoBehaviour
{
	private const int ScoreForBonusTile = 100;

	private Transform myTransform;
	private GridPosition gridPos;
	private float movespeed;

	/// <summary>
	/// The path is cut into numberOfJags legs along the straight line to the tile; every leg but
	/// the last ends up to jagOffset off that line. moveSpeed is in local units per second.
	/// </summary>
	public void SetScriptVariables(GridPosition target, float moveSpeed, int numberOfJags, float jagOffset)
	{
		myTransform = transform;
		gridPos = target;
		movespeed = moveSpeed;
		StartCoroutine(FlyCo(ManagerMono.TileWorldPositions[target.x, target.y], Mathf.Max(1, numberOfJags), jagOffset));
	}

	private IEnumerator FlyCo(Vector3 target, int numberOfJags, float jagOffset)
	{
		Vector3 start = myTransform.localPosition;
		int leg = 1;
		Vector3 point = JagPoint(start, target, leg, numberOfJags, jagOffset);
		while (leg <= numberOfJags)
		{
			// A frame's travel carries over from one leg to the next, so the speed holds on short
			// legs.
			float step = Time.deltaTime * movespeed;
			while (step > 0f && leg <= numberOfJags)
			{
				float distance = Vector3.Distance(myTransform.localPosition, point);
				myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, point, step);
				step -= distance;
				if (step >= 0f)
				{
					leg++;
					point = JagPoint(start, target, leg, numberOfJags, jagOffset);
				}
			}
			yield return null;
		}
		HitTile();
		Destroy(gameObject);
	}

	private static Vector3 JagPoint(Vector3 start, Vector3 target, int leg, int numberOfJags, float jagOffset)
	{
		Vector3 point = Vector3.Lerp(start, target, (float)leg / numberOfJags);
		if (leg < numberOfJags)
		{
			point += new Vector3(Random.Range(-jagOffset, jagOffset), Random.Range(-jagOffset, jagOffset), 0);
		}
		return point;
	}

	/// <summary>
	/// Scored and removed the way WildOneEffectMono removes its tile; whatever tile has fallen into
	/// the cell by now is hit, holes and generators never.
	/// </summary>
	private void HitTile()
	{
		Tile tile = ManagerMono.Tiles[gridPos.x, gridPos.y];
		if (tile == null || tile.GetConfig().type == TileTypes.None || tile.GetConfig().type == TileTypes.Empty || tile.GetConfig().type == TileTypes.Generator)
		{
			return;
		}
		Player.AddPoints(ScoreForBonusTile * tile.PointsMultiplier, true, ManagerMono.TileWorldPositions[gridPos.x, gridPos.y]);
		ManagerMono.RemoveTiles(new List<Tile>() { tile }, 0.25f, true, -1);
	}
}
