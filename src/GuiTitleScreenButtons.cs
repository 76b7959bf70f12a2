/*
 * Title play button: refreshes the world map's lives label before showing it, then logs a UniRate
 * event and prompts for a rating only when UniRate says one is due.
 */
using UnityEngine;
using Prime31;

public class GuiTitleScreenButtons : MonoBehaviour
{
	
	public void PlayButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.WorldScreen.UpdateLivesCounterLabel();
			ScreenManager.Instance.Show(ScreenManager.Instance.WorldScreen, -1);	
			ScreenManager.Instance.Hide(ScreenManager.Instance.TitleScreen, -1);	
			ScreenManager.Instance.DisableButtonsFor(0.4f);	
			
			UniRate.Instance.LogEvent(false);
			
			if (UniRate.Instance.ShouldPromptForRating())
			{
				UniRate.Instance.PromptIfNetworkAvailable();
			}
		}
	}
}
