/*
 * World-map handlers, all gated by CanClickButtons. A world button reads its world index from its
 * parent's name and opens that world's level list; an unlock button stores the same index and
 * opens the unlock panel with scrolling frozen; back, buy and settings switch screens or open
 * overlays.
 */
using UnityEngine;

public class GuiWorldScreenButtons : MonoBehaviour
{
	
	public void WorldButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			AudioManagerMono.Instance.PlayEnterNextWorldSound();
			ScreenManager.Instance.LevelScreen.UpdateLivesCounterLabel();
			// The index is the parent's name past its first five characters, so a five-character
			// prefix followed by 3 gives world 3; LevelButton later multiplies it by 25.
			ManagerMono.Instance.CurrentWorld = int.Parse(transform.parent.name.Substring(5));
			ScreenManager.Instance.Hide(ScreenManager.Instance.WorldScreen, -1);	
			ScreenManager.Instance.Show(ScreenManager.Instance.LevelScreen, -1);
			ScreenManager.Instance.DisableButtonsFor(0.3f);
		}
	}
	
	
	public void WorldUnlockButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			// Set before the panel opens because the unlock purchase handlers read CurrentWorld.
			ManagerMono.Instance.CurrentWorld = int.Parse(transform.parent.name.Substring(5));
			ScreenManager.Instance.DisableButtonsFor(0.4f);
			ScreenManager.Instance.UnlockWorldScreen.ShowPanel(false);
			ManagerMono.Instance.EnableScrolling(false);
		}
	}
	
		
	public void BackButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Hide(ScreenManager.Instance.WorldScreen, -1);	
			ScreenManager.Instance.Show(ScreenManager.Instance.TitleScreen, -1);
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
