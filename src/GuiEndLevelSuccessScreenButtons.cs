/*
 * Button handlers for the level-complete screen. NextWorldButton reads the state the success
 * screen holds and then advances, unlocks, opens the unlock panel or returns to the world map. The
 * social buttons post either a world-finished or a level-finished status, chosen by the level
 * index. None of these handlers checks ScreenManager.CanClickButtons.
 */
using UnityEngine;

public class GuiEndLevelSuccessScreenButtons : MonoBehaviour
{
	
	public void NextButton( ){
		ManagerMono.Instance.NextLevel();	
	}
	
	
	public void NextWorldButton( ){
		if(ScreenManager.Instance.EndLevelSuccessScreen.nextWorldButtonState == GuiEndLevelSuccessScreen.NextWorldButtonState.Normal){
			ManagerMono.Instance.NextWorld();
		}
		// Not part of an else chain with the Normal check above, so both checks run; only one
		// state can match at a time.
		if(ScreenManager.Instance.EndLevelSuccessScreen.nextWorldButtonState == GuiEndLevelSuccessScreen.NextWorldButtonState.UnlockedNewLevel){
			ManagerMono.Instance.UnlockWorld(ManagerMono.Instance.CurrentWorld, true);	
		}
		else if(ScreenManager.Instance.EndLevelSuccessScreen.nextWorldButtonState == GuiEndLevelSuccessScreen.NextWorldButtonState.ShowPanel){
			ScreenManager.Instance.UnlockWorldScreen.ShowPanel(true);	
		}
		else if(ScreenManager.Instance.EndLevelSuccessScreen.nextWorldButtonState == GuiEndLevelSuccessScreen.NextWorldButtonState.ShowFinished){
			ManagerMono.Instance.RemoveLevelObject();
			ScreenManager.Instance.Hide(ScreenManager.Instance.GameScreen, -1);
			ScreenManager.Instance.Hide(ScreenManager.Instance.EndLevelSuccessScreen, -1);
			ScreenManager.Instance.Show(ScreenManager.Instance.WorldScreen, -1);
		}
	}
	
	
	/// <summary>
	/// Shows the level list before removing the level and hiding the game and result screens, then
	/// re-enables the game screen's inventory.
	/// </summary>
	public void CloseButton( ){
		ScreenManager.Instance.Show(ScreenManager.Instance.LevelScreen, -1);	
		ManagerMono.Instance.RemoveLevelObject();
		ScreenManager.Instance.Hide(ScreenManager.Instance.GameScreen, -1);	
		ScreenManager.Instance.Hide(ScreenManager.Instance.EndLevelSuccessScreen, -1);
		ScreenManager.Instance.GameScreen.EnableGameInventory();
	}
	
	
	public void TwitterButton( ){
		// Worlds hold 25 levels (LevelButton sets CurrentLevel to world * 25 + level), so a zero
		// remainder marks a world's last level: CurrentLevel 24 gives 25 % 25 = 0 and posts the
		// world status, while 23 posts the level with its stars.
		if((ManagerMono.Instance.CurrentLevel+1) % 25 == 0){
			GameTwitter.instance.PostFinishedWorldStatus();
		} else {
			GameTwitter.instance.PostFinishedLevel(ScreenManager.Instance.EndLevelSuccessScreen.StarsEarned);
		}
	}
	
	
	public void FacebookButton( ){
		if((ManagerMono.Instance.CurrentLevel+1) % 25 == 0){
			GameFacebook.instance.PostFinishedWorldStatus();
		} else {
			GameFacebook.instance.PostFinishedLevel(ScreenManager.Instance.EndLevelSuccessScreen.StarsEarned);
		}
	}
}
