/*
 * Moves a textured particle toward a target at 600 units a second. After one second it greys out
 * the tile at its grid cell, unless the tile is missing or under an effect, and then destroys
 * itself. SetScriptVariables must be called before the first Update, since it sets myTransform.
 */
using UnityEngine;
using System.Collections;

public class VintageParticleEffectMono : MonoBehaviour
{
    private Vector3 target;
    private Transform myTransform;
    private GridPosition gridPos;
    private float movespeed = 600;

    public void SetScriptVariables(Vector3 target, GridPosition pos, string textureName)
    {
        myTransform = transform;
        this.target = target;
        renderer.material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
        renderer.material.mainTexture = Resources.Load("Sources/NewSources/GameTiles/" + textureName) as Texture;
        gridPos = pos;
        StartCoroutine(DoEffectCo());
    }

    IEnumerator DoEffectCo()
    {
        yield return new WaitForSeconds(1.0f);
        // If the tile is missing or under an effect, nothing is greyed.
        if (ManagerMono.Tiles[gridPos.x, gridPos.y] != null && ManagerMono.Tiles[gridPos.x, gridPos.y].IsNotUnderEffect())
        {
            ManagerMono.Tiles[gridPos.x, gridPos.y].GreyOutFromVintage(true);
        }
        Destroy(gameObject);
    }

    private void Update()
    {
        // Example: at 60 fps each frame moves the particle up to 10 units.
        myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, target, Time.deltaTime * movespeed);
    }
}
