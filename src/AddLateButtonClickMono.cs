using UnityEngine;

public class AddLateButtonClickMono : MonoBehaviour 
{

	void Awake()
	{

		foreach (Transform child in transform) 
		{
			if(child.GetComponent<UIButton>())
			{
				ButtonClickEventMono map = child.gameObject.AddComponent<ButtonClickEventMono>();
				map.ClickedEvent += () =>
				{
					AudioManagerMono.Instance.PlayButtonClickedSound();
				};
			}
		}
	}

}
