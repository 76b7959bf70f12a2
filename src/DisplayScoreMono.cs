using System.Collections;
using UnityEngine;

/// <summary>
/// Score popup of PoolManagerMono's pool: rises and fades from where it was put. The pool hands the
/// same object out again, so each StartEffect restarts the effect; the pool deactivates or destroys
/// the object, never this script.
/// </summary>
public class DisplayScoreMono : MonoBehaviour
{
	private const float RiseDistance = 60f;
	private const float Duration = 1f;

	public void StartEffect()
	{
		StopCoroutine("RiseAndFadeCo");
		StartCoroutine("RiseAndFadeCo");
	}

	private IEnumerator RiseAndFadeCo()
	{
		UILabel label = GetComponent<UILabel>();
		Vector3 start = transform.localPosition;
		float time = 0f;
		while (time < Duration)
		{
			float t = time / Duration;
			transform.localPosition = start + new Vector3(0f, RiseDistance * t, 0f);
			label.alpha = 1f - t;
			yield return null;
			time += Time.deltaTime;
		}
		transform.localPosition = start + new Vector3(0f, RiseDistance, 0f);
		label.alpha = 0f;
	}
}
