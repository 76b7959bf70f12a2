/*
 * In Awake, gives each direct child that has a UIButton a click handler playing the button-click
 * sound.
 */
using UnityEngine;

public class AddLateButtonClickMono : MonoBehaviour 
{

	void Awake()
	{

		foreach (Transform child in transform) 
		{
			if(child.GetComponent<UIButton>())
			{
				ButtonClickEventMono clickEvent = child.gameObject.AddComponent<ButtonClickEventMono>();
				clickEvent.ClickedEvent += () =>
				{
					AudioManagerMono.Instance.PlayButtonClickedSound();
				};
			}
		}
	}

}
