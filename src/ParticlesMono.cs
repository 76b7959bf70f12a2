/*
 * Moves a particle effect toward a target point and removes it: the object destroys itself three
 * seconds after Awake, whether or not the thunder movement has finished.
 */
using UnityEngine;
using System.Collections;

public class ParticlesMono : MonoBehaviour {

    private Transform _transform;
    private float _thunderMoveSpeed = 18f*2;

	private void Awake()
	{
        _transform = transform;

        Destroy(gameObject, 3f);
	}

    public void StartThunderEffect(Vector3 endPos)
    {
        StartCoroutine(StartThunderEffectCo(endPos));
    }

    IEnumerator StartThunderEffectCo(Vector3 endPosition)
    {
        particleSystem.Play();

        // ANIM
        for (int i = 0; i < 30; i++)
        {
            if (_transform != null)
            {
                // Each step moves at most 36 units, so the 30 fixed steps cover up to 1080 units.
                _transform.localPosition = Vector3.MoveTowards(_transform.localPosition, endPosition, _thunderMoveSpeed);

                yield return new WaitForFixedUpdate();
            }
        }
    }

}
