/*
 * Extra-moves prompt buttons run the callbacks held by the prompt screen and do nothing when they
 * are null; ending the level also hides the prompt, but only if NoCallback was set.
 */
using UnityEngine;

public class GuiExtraMovesScreenButtons : MonoBehaviour
{
	public void ContinueButton( ){
		if(ScreenManager.Instance.ExtraMovesScreen.YesCallback != null)
			ScreenManager.Instance.ExtraMovesScreen.YesCallback();
	}
	
	
	public void EndLevelButton( ){
		if(ScreenManager.Instance.ExtraMovesScreen.NoCallback != null){
			ScreenManager.Instance.ExtraMovesScreen.NoCallback();
			ScreenManager.Instance.ExtraMovesScreen.Hide();
		}
	}
}
