/*
 * Shoots a trail toward a target tile. It jitters four times over 0.2 s while Update pulls it
 * toward the target at movespeed. 0.9 s after Awake, DoEffect recolors the target tile if the tile
 * is Normal type with Normal effect status, adjusts points, removes the tile and destroys the
 * trail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WildOneEffectMono : MonoBehaviour
{
    private Vector3 target;
    private GridPosition gridPos;
    private int colorId;
    private bool hasDestroyedTarget;
    private Transform myTransform;
    private float movespeed = 2000;
    private float _jaggedOffset = 25;
    private int _numberOfJaggedTurns = 4;

    private void Awake()
    {
        renderer.material.mainTexture = ManagerMono.Instance.WildOneTrailTex;
        // The 0.9 s countdown starts on Awake, whether or not SetScriptVariables has run yet.
        StartCoroutine(DoEffectCo());
    }

    private IEnumerator DoEffectCo()
    {
        yield return new WaitForSeconds(0.9f);
        DoEffect();
    }

    public void SetScriptVariables(Vector3 target, GridPosition gridPos, int colorId)
    {
        myTransform = transform;
        this.target = target;
        this.gridPos = gridPos;
        this.colorId = colorId;
        StartCoroutine(JaggedCo());
    }

    public void SetScriptVariablesForBonus(Vector3 target, int colorId, float moveSpeed, int numberOfJags, float jagOffset)
    {
        myTransform = transform;
        this.target = target;
        movespeed = moveSpeed;
        this.colorId = colorId;
        StartCoroutine(JaggedCo());
    }


    private IEnumerator JaggedCo()
    {
        // Example: four turns give 0.05 s between jumps of up to ±25 on each axis. MoveTowards
        // keeps pulling the trail back toward the target between jumps.
        float waitTime = 0.2f / _numberOfJaggedTurns;
        for (int i = 0; i < _numberOfJaggedTurns; i++)
        {
            if (myTransform != null)
            {
                myTransform.localPosition += new Vector3(Random.Range(-_jaggedOffset, _jaggedOffset), Random.Range(-_jaggedOffset, _jaggedOffset), 0);
                yield return new WaitForSeconds(waitTime);
            }
        }
    }




    private void Update()
    {
        // myTransform is only set by the SetScriptVariables methods, so one of them has to run
        // before the first Update.
        myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, target, Time.deltaTime * movespeed);
    }

    private void DoEffect()
    {
        if (ManagerMono.Tiles[gridPos.x, gridPos.y] != null)
        {
            // Can be changed
            if (ManagerMono.Tiles[gridPos.x, gridPos.y].GetConfig().type == TileTypes.Normal
                && ManagerMono.Tiles[gridPos.x, gridPos.y].GetEffectStatus() == TileEffectStatus.Normal)
            {
                bool hasChanged = ManagerMono.Tiles[gridPos.x, gridPos.y].ChangeColorOfTileHalfWildOne(colorId);
                if (hasChanged)
                {
                    // Random.Range with ints excludes the upper bound, so the extra amount is 50
                    // to 99.
                    Player.AddPoints(-(ManagerMono.ScoreForWildOneRemovingTile + Random.Range(50, 100)), true, ManagerMono.TileWorldPositions[gridPos.x, gridPos.y]);
                    // Put the tile in an array to expolode
                    List<Tile> tiles = new List<Tile>();
                    tiles.Add(ManagerMono.Tiles[gridPos.x, gridPos.y]);
                    // The recolored tile is removed after a 0.25 s delay.
                    ManagerMono.RemoveTiles(tiles, 0.25f, true, -1);// no scoring for this as it was already added at the beginning
                    
                }

            }
        }
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
