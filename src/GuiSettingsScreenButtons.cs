/*
 * Settings overlay handlers: navigation buttons open other overlays behind the CanClickButtons
 * gate, quit and restart end the current attempt, and the two volume sliders push their values to
 * SettingsManager while the overlay is open.
 */
using UnityEngine;
using Prime31;

public class GuiSettingsScreenButtons : MonoBehaviour
{
	/// <summary>
	/// Cached only on the objects named SoundSliderBg or MusicSliderBg; null on every other object
	/// using this component.
	/// </summary>
	private UISlider _slider;
	
	void Awake(){
		if(gameObject.name == "SoundSliderBg" || gameObject.name == "MusicSliderBg"){
			_slider = GetComponent<UISlider>();
		}
	}
	
	public void TrophiesButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Show(ScreenManager.Instance.AchievementsScreen, -1);	
			ScreenManager.Instance.DisableButtonsFor(0.3f);
		}
	}
	
	
	public void CloseButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Hide(ScreenManager.Instance.SettingsScreen, -1);	
			ScreenManager.Instance.DisableButtonsFor(0.3f);
		}
	}
	
	
	/// <summary>
	/// Quitting costs a life: the level is removed, the game inventory grid is cleared and the UI
	/// camera is put back at a fixed local position before the level list shows.
	/// </summary>
	public void QuitLevelButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Show(ScreenManager.Instance.LevelScreen, -1);	
			ScreenManager.Instance.Hide(ScreenManager.Instance.GameScreen, -1);	
			ScreenManager.Instance.Hide(ScreenManager.Instance.SettingsScreen, -1);
			ManagerMono.Instance.RemoveLevelObject();
			ManagerMono.Instance.ClearGrid(ManagerMono.Instance.GameInventoryGrid, -1);	
			ScreenManager.Instance.DisableButtonsFor(0.5f);
			
			TimeManager.Instance.RemoveALife();
			AudioManagerMono.Instance.PlayLostLifeSound();
			
			UICamera.mainCamera.transform.localPosition = new Vector3(0,0,-885);
		}
	}
	

	/// <summary>
	/// Buttons are locked before RetryLevel runs, and the settings overlay is hidden afterwards.
	/// </summary>
	public void RestartLevel ()
	{
		if (ScreenManager.Instance.CanClickButtons) {
			ScreenManager.Instance.DisableButtonsFor (0.5f);
			ManagerMono.Instance.RetryLevel ();
			ScreenManager.Instance.SettingsScreen.Hide ();
		}
	}
	
	public void TutorialsButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.TutorialScreen.LoadTutorialScreen("GuiTutorialIntroPanel", true);
			ScreenManager.Instance.DisableButtonsFor(0.3f);
		}
	}
	
	public void CreditsButton( ){
		if(ScreenManager.Instance.CanClickButtons){
			ScreenManager.Instance.Show(ScreenManager.Instance.CreditsScreen, -1);	
			ScreenManager.Instance.DisableButtonsFor(0.3f);
		}
	}
	
	
	public void OnSliderValueChanged( ){
		// Volumes change only while the overlay is open; the name checks mirror those in Awake, so
		// _slider is non-null on both paths that read it.
		if(ScreenManager.Instance.SettingsScreen != null && ScreenManager.Instance.SettingsScreen.isOpen == true){
			if(gameObject.name == "SoundSliderBg"){
				SettingsManager.instance.SetSoundVolume(_slider.value);
			} else if(gameObject.name == "MusicSliderBg"){
				SettingsManager.instance.SetMusicVolume(_slider.value);
			}
		}
	}
}
