/*
 * Plays one-shot effects that make a UI sprite grow, spin and fade over 40 physics steps. Both
 * effects share effectTime, which grows by the fixed step on each pass, so the growth, fade and
 * spin speed up as the effect runs. Starting one effect while another is running resets that
 * shared time.
 */
#region

using UnityEngine;
using System.Collections;

#endregion

public class SpriteParticleMono : MonoBehaviour
{
    private Transform myTransform;
    private float effectTime;
    private UISprite sprite;

    private void Awake()
    {
        myTransform = transform;
        sprite = GetComponent<UISprite>();
    }

    public void StartRemovedTileEffect()
    {
        StartCoroutine(RemovedTileEffectCo());
    }

    public void StartThunderPlacedEffect()
    {
        StartCoroutine(StartThunderPlacedEffectCo());
    }

    private IEnumerator RemovedTileEffectCo()
    {
        sprite.color = new Color(1, 1, 1, 0.8f);
        effectTime = 0;
        for (int i = 0; i < 40; i++)
        {
            effectTime += Time.fixedDeltaTime;
            myTransform.localScale += new Vector3(effectTime / 3, effectTime / 3, 0);
            // The fade speeds up each step: with a fixed step of 0.02, alpha falls by 0.004 times
            // 1, 2, 3 and so on. Starting from 0.8, it reaches zero after about 20 steps.
            sprite.color -= new Color(0, 0, 0, effectTime/5);
            myTransform.Rotate(new Vector3(0,0,effectTime * 200));
            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator StartThunderPlacedEffectCo()
    {
        sprite.color = new Color(1,1,1,1);
        effectTime = 0;
        for (int i = 0; i < 40; i++)
        {
            effectTime += Time.fixedDeltaTime;
            // Grows twice as fast as the removed-tile effect and starts fully opaque.
            myTransform.localScale += new Vector3(effectTime/1.5f, effectTime/1.5f, 0);
            sprite.color -= new Color(0,0,0, effectTime/5);
            myTransform.Rotate(new Vector3(0,0,effectTime * 200));
            yield return new WaitForFixedUpdate();
        }
    }
}
