// Stand-in for NGUI 3: UICamera (its static camera and hovered object; the host delivers the input messages itself).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks the camera that draws the UI. The host sets hoveredObject to the object under the pointer during drags.
/// </summary>
public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;

	static readonly List<UICamera> list = new List<UICamera>();

	/// <summary>
	/// The Camera on the first UICamera (in waking order) that is enabled and active; null when there is none.
	/// </summary>
	public static Camera mainCamera
	{
		get
		{
			list.RemoveAll(c => c == null);
			foreach (UICamera uiCamera in list)
			{
				if (uiCamera.enabled && uiCamera.gameObject.activeInHierarchy)
					return uiCamera.GetComponent<Camera>();
			}
			return null;
		}
	}

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}
}
