/*
 * In-game handlers: inventory slots pick a powerup by index, the confirm panel activates or
 * cancels it, and buy and settings open overlays gated by CanClickButtons.
 */
using UnityEngine;

public class GuiGameScreenButtons : MonoBehaviour
{
	
	public void InventoryItemButton( ){
		// The slot index is the parent's name after its first 17 characters, so slot objects need
		// a 17-character prefix followed by digits; a shorter or non-numeric name throws.
		int index = int.Parse(transform.parent.name.Substring(17));
		ManagerMono.Instance.UsePowerup(index);
	}
	
	
	public void UsePowerupYesButton( ){
		ManagerMono.Instance.ActivatedPowerup();
		ScreenManager.Instance.GameScreen.UsePowerupPanel.SetActive(false);
	}
	public void UsePowerupNoButton( ){
		ManagerMono.Instance.PowerupCancelled();
	}
	
	
	public void BackButton( ){
	}
	
	
	public void BuyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Show(ScreenManager.Instance.StoreScreen, -1);	
			ManagerMono.IsPlayMode = false;
			ScreenManager.Instance.DisableButtonsFor(0.5f);
		}
	}
	
	
	public void SettingsButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Show(ScreenManager.Instance.SettingsScreen, -1);	
			ScreenManager.Instance.DisableButtonsFor(0.4f);
		}
	}
}
