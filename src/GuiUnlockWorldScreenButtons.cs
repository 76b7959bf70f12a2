/*
 * Unlock-world panel handlers; both purchase buttons act on ManagerMono.CurrentWorld and pass
 * along the panel's WasEndOfLevel flag.
 */
using UnityEngine;

public class GuiUnlockWorldScreenButtons : MonoBehaviour
{
	public void CloseButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Hide(ScreenManager.Instance.UnlockWorldScreen, -1);
			ScreenManager.Instance.DisableButtonsFor(0.4f);
			// Re-enables the scrolling that WorldUnlockButton turned off when it opened the panel.
			ManagerMono.Instance.EnableScrolling(true);
		}
	}
	
	
	
	public void BuyWithMoneyButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			IAPManager.PurchaseNewWorld(ManagerMono.Instance.CurrentWorld, ScreenManager.Instance.UnlockWorldScreen.WasEndOfLevel);
			
			ScreenManager.Instance.DisableButtonsFor(0.4f);
		}
	}
	
	public void BuyWithCoinsButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			// Unlike the money purchase, which leaves the panel open, the coin purchase hides it
			// right after the call.
			IAPManager.PurchaseNewWorldWithCoins(ManagerMono.Instance.CurrentWorld, ScreenManager.Instance.UnlockWorldScreen.WasEndOfLevel);
			
			ScreenManager.Instance.Hide(ScreenManager.Instance.UnlockWorldScreen, -1);
			
			ScreenManager.Instance.DisableButtonsFor(0.4f);
		}
	}
}
