/*
 * Gives a fusing tile a texture picked from two of its colour ids, moves it toward a target at 400
 * units per second and destroys it after 0.7 seconds, so it travels at most 280 units.
 */
using UnityEngine;
public class TileFuseIntoAnotherMono : MonoBehaviour
{
    Vector3 target;
    Transform myTransform;
    float movespeed = 400;

    public void SetScriptVariables(Vector3 target, TileColor[] colors)
    {
        myTransform = transform;
        this.target = target;
        // An id of -1 in slot 0 switches to slots 1 and 3. The two ids are appended to the path as
        // text, so ids 2 and 5 load the texture named 25.
        if (colors[0].id == -1)
        {
            renderer.material.mainTexture = (Texture)Resources.Load("Sources/NewSources/GameTiles/" + colors[1].id + colors[3].id);
        }
        else
        {
            renderer.material.mainTexture = (Texture)Resources.Load("Sources/NewSources/GameTiles/" + colors[0].id + colors[2].id);
        }
        Destroy(gameObject, 0.7f);
    }

    void Update()
    {
        // SetScriptVariables must run before the first Update, because it sets myTransform and
        // target.
        myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, target, Time.deltaTime * movespeed);
    }
}
