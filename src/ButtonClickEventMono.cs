using System;
using UnityEngine;

/// <summary>
/// Raises ClickedEvent when NGUI sends this button's object the OnClick message.
/// </summary>
public class ButtonClickEventMono : MonoBehaviour
{
	public event Action ClickedEvent;

	private void OnClick()
	{
		if (ClickedEvent != null)
		{
			ClickedEvent();
		}
	}
}
