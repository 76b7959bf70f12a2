/*
 * Button handlers for the failed-level screen: retry hands off to ManagerMono, close removes the
 * level and returns to the level list, and buy opens the store on top.
 */
using UnityEngine;
using Prime31;

public class GuiEndLevelFailedScreenButtons : MonoBehaviour
{
	
	public void RetryButton( ){
		ManagerMono.Instance.RetryLevel();	
	}
	
	public void CloseButton( ){
		ScreenManager.Instance.Show(ScreenManager.Instance.LevelScreen, -1);	
		ManagerMono.Instance.RemoveLevelObject();
		ScreenManager.Instance.Hide(ScreenManager.Instance.GameScreen, -1);	
		ScreenManager.Instance.Hide(ScreenManager.Instance.EndLevelFailedScreen, -1);
		ScreenManager.Instance.GameScreen.EnableGameInventory();
	}
	
	
	public void BuyButton( ){
		ScreenManager.Instance.Show(ScreenManager.Instance.StoreScreen, -1);	
	}
}
