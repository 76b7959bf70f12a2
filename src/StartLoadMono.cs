/*
 * Drives start-up loading. Start loads each GUI screen scene additively, one after another, and
 * after each load it fills a temporary loading bar and label and registers the screen with
 * ScreenManager. A second coroutine, started alongside, plays the theme music and loads saved data
 * over a few frames. Once all screens are in, the splash screen is shown, and the temporary splash
 * and this component are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class StartLoadMono : MonoBehaviour
{
	GameObject tempSplashScreen;
	UILabel loadingLabel;
	UISprite loadingBarFg;
	int loadingBarFullValue = 433;

	/// <summary>
	/// Each entry is both a scene to load and a name RegisterScreen handles. GuiSplashScreen comes
	/// last, so it is registered just before ShowSplashScreen uses it.
	/// </summary>
	List<string> screenNames = new List<string>
	{
		"GuiAchievementsScreen",
		"GuiCreditsScreen",
		"GuiEndLevelFailedScreen",
		"GuiEndLevelSuccessScreen",
		"GuiExtraMovesScreen",
		"GuiGameScreen",
		"GuiLevelScreen",
		"GuiMoreLivesScreen",
		"GuiNewWorldUnlockedScreen",
		"GuiObjectivesScreen",
		"GuiPostTwitterScreen",
		"GuiRateScreen",
		"GuiSettingsScreen",
		"GuiStoreScreen",
		"GuiTitleScreen",
		"GuiTransitionScreenPanel",
		"GuiTutorialScreensPanel",
		"GuiWorldScreen",
		"GuiUnlockWorldScreen",
		"GuiSplashScreen"
	};

	IEnumerator Start()
	{
		tempSplashScreen = transform.FindChild("GuiSplashScreenTemp").gameObject;
		loadingLabel = transform.FindChild("GuiSplashScreenTemp/SplashScreenLoadingLabel").GetComponent<UILabel>();
		loadingBarFg = transform.FindChild("GuiSplashScreenTemp/LoadingBarFg").GetComponent<UISprite>();

		StartCoroutine(LoadOtherStuffCo());

		var numberOfScreensToLoad = screenNames.Count;
		var numberOfScreensLoaded = 0;

		foreach (var screenName in screenNames)
		{
			var loadOperation = Application.LoadLevelAdditiveAsync(screenName);

			// The next load starts only after this one is done, so the bar advances one screen at
			// a time.
			while(!loadOperation.isDone)
			{
				yield return null;
			}

			numberOfScreensLoaded++;

			// Example: after 5 of 20 screens the fraction is 0.25, the bar width is 433 * 0.25 =
			// 108.25, truncated to 108, and the label reads loading... 25%.
			var loadedPercentage = (float)numberOfScreensLoaded / (float)numberOfScreensToLoad;

			loadingBarFg.width = (int)(loadingBarFullValue * loadedPercentage);
			loadingLabel.text = string.Format("loading... {0:0}%", loadedPercentage * 100);

			// Registration has to follow the load, because RegisterScreen finds the screen root by
			// name in the scene.
			ScreenManager.Instance.RegisterScreen(screenName);
		}

		ScreenManager.Instance.ShowSplashScreen();
		Destroy(tempSplashScreen);
		Destroy(this);
	}

	private IEnumerator LoadOtherStuffCo()
	{
		MusicManagerMono.Instance.PlayThemeMusic();


		ManagerMono.Instance.LoadSavedWorldData(false);
		ManagerMono.Instance.LoadSavedLevelData(false);
		yield return null;
		// Runs a frame after the saved world and level data have been read.
		ManagerMono.Instance.InitialiseAllLevelData();
		yield return null;
		AchievementManager.CreateAllAchievements();
	}

	class ScreenLoadContainer
	{
		public AsyncOperation operation;
		public string name;

		public ScreenLoadContainer(AsyncOperation operation, string name)
		{
			this.operation = operation;
			this.name = name;
		}
	}
}
