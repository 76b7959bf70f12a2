/*
 * Level-select handlers: a level button sets the global level index and loads its data before
 * showing the objectives, and the others switch screens, each behind the CanClickButtons gate and
 * a short lockout.
 */
using UnityEngine;

public class GuiLevelScreenButtons : MonoBehaviour
{
	
	public void LevelButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			// The level within the world is the object's name after 9 characters; with 25 levels
			// per world, world 2 and level 3 give CurrentLevel 53.
			int level = int.Parse(transform.name.Substring(9));
			ManagerMono.Instance.CurrentLevel = ManagerMono.Instance.CurrentWorld * 25 + level;
			ManagerMono.Instance.LoadLevelData(ManagerMono.Instance.CurrentLevel);
			
			ScreenManager.Instance.Show(ScreenManager.Instance.ObjectivesScreen, -1);	
			ScreenManager.Instance.DisableButtonsFor(0.4f);
		}
	}
	
	public void BackButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Hide(ScreenManager.Instance.LevelScreen, -1);	
			ScreenManager.Instance.Show(ScreenManager.Instance.WorldScreen, -1);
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
