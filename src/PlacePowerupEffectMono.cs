/*
 * Makes a short-lived effect chase a target's local position each physics step, up to 400 units a
 * step, and destroys it after two seconds.
 */
using UnityEngine;

public class PlacePowerupEffectMono : MonoBehaviour {

    public Transform TransformToFollow;

    private Transform _myTransform;

	void Awake()
	{
        _myTransform = transform;

        Destroy(gameObject, 2f);
	}

    void FixedUpdate()
    {
        if (_myTransform != null && TransformToFollow != null)
        {
            _myTransform.localPosition = Vector3.MoveTowards(_myTransform.localPosition, TransformToFollow.localPosition, 400f);
        }
    }
}
