/*
 * Destroys its game object two seconds after Awake.
 */
using UnityEngine;

public class RemoveTileEffectMono : MonoBehaviour {
    
    private void Awake()
    {
        Destroy(gameObject, 2f);
    }

}
