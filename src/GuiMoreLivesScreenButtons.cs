/*
 * Handlers for the more-lives prompt; buying runs the screen's YesCallback and locks buttons only
 * when that callback exists, while close just hides the prompt.
 */
using UnityEngine;

public class GuiMoreLivesScreenButtons : MonoBehaviour
{
	
	public void BuyMoreLives( ){
		if(ScreenManager.Instance.CanClickButtons){
			if(ScreenManager.Instance.MoreLivesScreen.YesCallback != null){
				ScreenManager.Instance.MoreLivesScreen.YesCallback();
				ScreenManager.Instance.DisableButtonsFor(0.3f);
			}
		}
	}
	
	
	public void CloseButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Hide(ScreenManager.Instance.MoreLivesScreen, -1);
			ScreenManager.Instance.DisableButtonsFor(0.3f);
		}
	}
}
