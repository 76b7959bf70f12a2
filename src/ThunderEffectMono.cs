/*
 * Plays the object's particle system and moves the object toward a target position by 46 units per
 * physics step, for at most 30 steps.
 */
#region

using UnityEngine;
using System.Collections;

#endregion

public class ThunderEffectMono : MonoBehaviour
{
    private Transform _transform;
    private float _thunderMoveSpeed = 46;

    private void Awake()
    {
        _transform = transform;
    }

    public void StartThunderEffect(Vector3 endPos)
    {
        StartCoroutine(StartThunderEffectCo(endPos));
    }

    private IEnumerator StartThunderEffectCo(Vector3 endPosition)
    {
        _transform.particleSystem.Play();

        for (int i = 0; i < 30; i++)
        {
            if (_transform != null)
            {
                // MoveTowards never overshoots, so the object stops at the target. A target
                // farther away than 30 × 46 = 1380 units is not reached.
                _transform.localPosition = Vector3.MoveTowards(_transform.localPosition, endPosition, _thunderMoveSpeed);
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
