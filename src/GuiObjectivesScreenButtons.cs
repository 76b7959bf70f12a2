/*
 * Objectives screen handlers. Play starts the level if a life remains and otherwise routes to the
 * more-lives prompt; back discards the level data loaded by the level button and leaves the level
 * list, which was never hidden, showing beneath.
 */
using UnityEngine;

public class GuiObjectivesScreenButtons : MonoBehaviour
{
	
	public void PlayButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			
			if(TimeManager.Instance.NumLives > 0){
				// The calls after the fade take staggered values: 0.35 for the tiles, 0.5 for the
				// screen swaps and grid clear, and 1.6 for the tutorials, while other handlers
				// pass -1 to Show and Hide.
				ScreenManager.Instance.TransitionScreen.Fade(7,14, 1.2f);
				
				ManagerMono.Instance.LoadLevelTiles(0.35f);
				
				ScreenManager.Instance.Hide(ScreenManager.Instance.ObjectivesScreen, 0.5f);	
				ScreenManager.Instance.Hide(ScreenManager.Instance.LevelScreen, 0.5f);	
				ScreenManager.Instance.Show(ScreenManager.Instance.GameScreen, 0.5f);	
				ManagerMono.Instance.ClearGrid(ManagerMono.Instance.ObjectivesInventoryGrid, 0.5f);
				
				ScreenManager.Instance.TutorialScreen.ShowTutorialScreens(1.6f);
			} else {
				ManagerMono.Instance.ShowMoreLivesScreen();
			}
			// The lockout applies in both branches, including the more-lives route.
			ScreenManager.Instance.DisableButtonsFor(0.8f);	 
			
		}
	}
	
	
	public void BackButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Hide(ScreenManager.Instance.ObjectivesScreen, -1);	
			ManagerMono.Instance.ClearGrid(ManagerMono.Instance.ObjectivesInventoryGrid, -1);	
			ManagerMono.Instance.RemoveLevelObject();
			ScreenManager.Instance.DisableButtonsFor(0.4f);	
		}
	}
	
	
	public void BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Show(ScreenManager.Instance.StoreScreen, -1);	
			ManagerMono.IsPlayMode = false;
			ScreenManager.Instance.DisableButtonsFor(0.4f);
		}
	}
	
	
	public void SettingsButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Show(ScreenManager.Instance.SettingsScreen, -1);	
			ScreenManager.Instance.DisableButtonsFor(0.4f);
		}
	}
}
