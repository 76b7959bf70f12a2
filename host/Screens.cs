using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The 20 additive scenes StartLoadMono loads: each holds a parent object and under it the screen root of the
	/// scene's name, with the widgets the Gui*Screen classes look up by name and the buttons wired to their
	/// Gui*ScreenButtons handlers. The parent is destroyed when ScreenManager registers the screen.
	/// </summary>
	internal static class Screens
	{
		public static void RegisterAll()
		{
			Scene("GuiAchievementsScreen", Achievements);
			Scene("GuiCreditsScreen", Credits);
			Scene("GuiEndLevelFailedScreen", EndLevelFailed);
			Scene("GuiEndLevelSuccessScreen", EndLevelSuccess);
			Scene("GuiExtraMovesScreen", ExtraMoves);
			Scene("GuiGameScreen", Game);
			Scene("GuiLevelScreen", Level);
			Scene("GuiMoreLivesScreen", MoreLives);
			Scene("GuiNewWorldUnlockedScreen", NewWorldUnlocked);
			Scene("GuiObjectivesScreen", Objectives);
			Scene("GuiPostTwitterScreen", PostTwitter);
			Scene("GuiRateScreen", Rate);
			Scene("GuiSettingsScreen", Settings);
			Scene("GuiStoreScreen", Store);
			Scene("GuiTitleScreen", Title);
			Scene("GuiTransitionScreenPanel", root => Build.Add<UIPanel>(root));
			Scene("GuiTutorialScreensPanel", root => Build.Add<UIPanel>(root));
			Scene("GuiWorldScreen", World);
			Scene("GuiUnlockWorldScreen", UnlockWorld);
			Scene("GuiSplashScreen", Splash);
		}

		static void Scene(string name, Action<GameObject> fill)
		{
			EngineHost.RegisterScene(name, () => fill(Build.Child(Build.Child(null, name + "Camera"), name)));
		}

		#region Helpers

		/// <summary>
		/// One button per entry, wired to handler: "Method" names the button after its handler method,
		/// "ButtonName:Method" names it otherwise.
		/// </summary>
		static void Buttons(GameObject parent, MonoBehaviour handler, params string[] entries)
		{
			foreach (string entry in entries)
			{
				string[] parts = entry.Split(':');
				Build.Button(parent, parts[0], handler, parts[parts.Length - 1]);
			}
		}

		/// <summary>
		/// A button that carries its own handler, for handlers that read their own object's or parent's name.
		/// </summary>
		static UIButton SelfButton<T>(GameObject parent, string name, string method) where T : MonoBehaviour
		{
			UIButton button = Build.Button(parent, name, null, null);
			button.onClick.Add(new EventDelegate(Build.Add<T>(button.gameObject), method));
			return button;
		}

		static void Sprites(GameObject parent, params string[] names)
		{
			foreach (string name in names)
				Build.Sprite(parent, name);
		}

		static void Labels(GameObject parent, params string[] names)
		{
			foreach (string name in names)
				Build.Label(parent, name);
		}

		static UITexture Texture(GameObject parent, string name, bool active = true)
		{
			return Build.Add<UITexture>(Build.Child(parent, name, active));
		}

		/// <summary>
		/// Group_YourCoins/Label_Coins, the coin balance of the purchase panels.
		/// </summary>
		static void CoinsGroup(GameObject parent)
		{
			Build.Label(Build.Child(parent, "Group_YourCoins"), "Label_Coins");
		}

		#endregion

		#region Start and menus

		static void Splash(GameObject root)
		{
			// The logo's sprite flashes by the digit that ends its sprite name (SplashScreenLogoMono).
			GameObject logo = Texture(root, "SplashScreenLogo").gameObject;
			Build.Add<SplashScreenLogoMono>(Build.Sprite(logo, "SplashScreenLogoFlash", "SplashLogo1").gameObject);
			Build.Label(root, "SplashScreenLoadingLabel", "loading... 100%");
		}

		static void Title(GameObject root)
		{
			GuiTitleScreenButtons handler = Build.Add<GuiTitleScreenButtons>(root);
			Texture(root, "TitleDrip");
			Build.Add<UISprite>(Build.Button(root, "PlayButton", handler, "PlayButton").gameObject);
		}

		static void World(GameObject root)
		{
			GuiWorldScreenButtons handler = Build.Add<GuiWorldScreenButtons>(root);
			Buttons(root, handler, "WorldBackButton:BackButton", "WorldBuyButton:BuyButton", "WorldSettingsButton:SettingsButton");
			Labels(root, "NumberOfLives", "LivesCounter");

			// WorldButton and WorldUnlockButton read the world number from their parent's name, World<i>.
			GameObject grid = Build.Child(Build.Child(root, "ScrollView"), "Grid");
			for (int i = 0; i < ManagerMono.NumberOfWorlds; i++)
			{
				GameObject world = Build.Child(grid, "World" + i);
				SelfButton<GuiWorldScreenButtons>(world, "WorldNumber" + i, "WorldButton");
				// The question mark is touched to unlock the world; SetWorldScreenData hides it once the world is
				// unlocked, and for the "coming soon" worlds.
				Build.Add<UISprite>(SelfButton<GuiWorldScreenButtons>(world, "LockedQuestionMark" + i, "WorldUnlockButton").gameObject);
				Build.Label(world, "WorldName" + i, GameFacebook.worldNames[i]);
				Build.Label(world, "WorldLockedLabel" + i);
				Sprites(world, "BackgroundSegments" + i, "LockedIcon" + i, "WorldStars" + i + "Bg", "WorldStars" + i + "Fg");
			}
		}

		static void Level(GameObject root)
		{
			GuiLevelScreenButtons handler = Build.Add<GuiLevelScreenButtons>(root);
			Buttons(root, handler, "LevelBackButton:BackButton", "LevelBuyButton:BuyButton", "LevelSettingsButton:SettingsButton");
			Sprites(root, "LevelScreenBg", "WorldStarsEarnedFg");
			Labels(root, "LevelScreenTitle", "WorldStarsEarnedLabel", "NumberOfLives", "LivesCounter");

			// LevelButton reads the level from its own name, LevelTile<i>; the tile's parent is the container
			// that pulses.
			for (int i = 0; i < 25; i++)
			{
				GameObject container = Build.Child(root, "LevelContainer" + i);
				Build.Add<UISprite>(SelfButton<GuiLevelScreenButtons>(container, "LevelTile" + i, "LevelButton").gameObject);
				Build.Label(container, "LevelNumber" + i);
				Build.Sprite(container, "LevelStarsFg" + i);
			}
		}

		static void Objectives(GameObject root)
		{
			GuiObjectivesScreenButtons handler = Build.Add<GuiObjectivesScreenButtons>(root);
			GameObject playGroup = Build.Child(root, "PlayButtonGroup");
			Build.Add<UISprite>(Build.Button(playGroup, "PlayButton", handler, "PlayButton").gameObject);
			Build.Label(playGroup, "PlayButtonLabel");
			Build.Sprite(playGroup, "PlayButtonRedArrow");
			Buttons(root, handler, "ObjectivesBackButton:BackButton", "ObjectivesBuyButton:BuyButton", "ObjectivesSettingsButton:SettingsButton");
			Sprites(root, "ObjectivesScreenFg", "StarsFg", "ObjectiveIcon");
			Labels(root, "LevelNumber", "TaskLabel", "YourBestLabel", "NumberOfLives", "LivesCounter");

			GameObject scrollView = Build.Child(root, "ObjectivesScrollView");
			Build.Add<UIScrollView>(scrollView);
			Build.Add<UIGrid>(Build.Child(scrollView, "ObjectivesInventoryGrid"));
		}

		#endregion

		#region In a level

		static void Game(GameObject root)
		{
			GuiGameScreenButtons handler = Build.Add<GuiGameScreenButtons>(root);
			Sprites(root, "GameScreenBg", "GameScreenLightBg", "TaskObjectiveIcon");
			Labels(root, "Moves", "TaskLimiterTitle", "Points", "TargetPoints", "TaskObjectiveDescription");
			Build.Animated(Build.Sprite(root, "StarsBarFg").gameObject, "StarsBarFg");
			// The Game screen reads these two by name.
			Buttons(root, handler, "BuyButton", "SettingsButton");

			// Active at load so that UsePowerupIcon is in the sprites; the screen hides the panel and the groups.
			GameObject usePowerup = Build.Child(root, "UsePowerupPanel");
			Build.Sprite(usePowerup, "UsePowerupIcon");
			Buttons(usePowerup, handler, "UsePowerupYesButton", "UsePowerupNoButton");
			Build.Child(root, "ReadyGroup");
			Build.Child(root, "SetGroup");
			Build.Child(root, "GoGroup");

			// Shown while input is locked (DisableButtons), hidden otherwise.
			GameObject wholeScreen = Build.Child(root, "Panel_WholeScreenCollider", false);
			Build.Add<UIPanel>(wholeScreen);
			Build.Add<BoxCollider>(wholeScreen);

			// The GameInventoryItem prefabs (with InventoryItemButton) are added under the grid by ManagerMono.
			GameObject scrollView = Build.Child(root, "InventoryScrollView");
			Build.Add<UIScrollView>(scrollView);
			Build.Add<UIGrid>(Build.Child(scrollView, "GameInventoryGrid"));
		}

		static void EndLevelSuccess(GameObject root)
		{
			Build.Add<UIPanel>(root);
			GuiEndLevelSuccessScreenButtons handler = Build.Add<GuiEndLevelSuccessScreenButtons>(root);
			Sprites(root, "EndLevelScreenFg", "StarsEarnedFg");
			for (int i = 1; i <= 3; i++)
				Build.Animated(Build.Sprite(root, "StarsEarned" + i + "Fg").gameObject, "StarsEarned" + i + "Fg");
			Build.Label(root, "ScoreLabel");
			Buttons(root, handler, "SuccessCloseButton:CloseButton");

			// The Next group is shown again after each won level, and PulseMono pulses it from then on.
			GameObject next = Build.Child(root, "NextButtonGroup");
			Build.Add<PulseMono>(next);
			Buttons(next, handler, "NextButton");
			GameObject nextWorld = Build.Child(root, "NextWorldButtonGroup");
			Buttons(nextWorld, handler, "NextWorldButton");
			Build.Label(nextWorld, "NextWorldButtonLabel");

			Build.Label(Texture(root, "Sprite_CoinsEarned", false).gameObject, "Label_CoinFlash");
			// The group is the "post for coins" offer, hidden once it is used up; the share buttons stand beside it.
			Build.Child(root, "Sprite_PostForCoins");
			Buttons(root, handler, "TwitterButton", "FacebookButton");
		}

		static void EndLevelFailed(GameObject root)
		{
			Build.Add<UIPanel>(root);
			GuiEndLevelFailedScreenButtons handler = Build.Add<GuiEndLevelFailedScreenButtons>(root);
			Build.Sprite(root, "EndLevelScreenFg");
			Labels(root, "TaskLabel", "ScoreLabel");
			Buttons(root, handler, "RetryButton", "FailedCloseButton:CloseButton", "FailedBuyButton:BuyButton");
		}

		static void ExtraMoves(GameObject root)
		{
			Build.Add<UIPanel>(root);
			CoinsGroup(root);
			Buttons(root, Build.Add<GuiExtraMovesScreenButtons>(root), "ContinueButton", "EndLevelButton");
		}

		#endregion

		#region Pop-ups

		static void MoreLives(GameObject root)
		{
			Build.Add<UIPanel>(root);
			CoinsGroup(root);
			Buttons(root, Build.Add<GuiMoreLivesScreenButtons>(root), "BuyMoreLivesButton:BuyMoreLives", "MoreLivesCloseButton:CloseButton");
		}

		static void NewWorldUnlocked(GameObject root)
		{
			Build.Add<UIPanel>(root);
			Labels(root, "Label_NewWorldUnlockedName", "Label_NewWorldUnlockedPrompt");
			Buttons(root, Build.Add<GuiNewWorldUnlockedButtons>(root), "Button_NewWorldUnlockedPlay:OkayButton");
		}

		static void UnlockWorld(GameObject root)
		{
			Build.Add<UIPanel>(root);
			GameObject panel = Build.Child(root, "GuiUnlockWorldPanel");
			CoinsGroup(panel);
			Build.Label(panel, "GuiUnlockWorldTopLabel");
			Buttons(panel, Build.Add<GuiUnlockWorldScreenButtons>(root), "BuyWithMoneyButton", "BuyWithCoinsButton", "UnlockWorldCloseButton:CloseButton");
		}

		static void Rate(GameObject root)
		{
			// GuiRateScreen adds the onClick of these four itself.
			foreach (string name in new[] { "Button_Sure", "Button_Later", "Button_Nope", "Button_Close" })
				Build.Button(root, name, null, null);
		}

		static void PostTwitter(GameObject root)
		{
			Build.Add<UIPanel>(root);
			Build.Label(root, "Label_Message");
			// Yes and No act through UIPlayAnimation.onFinished, which GuiPostTwitterScreen fills.
			Build.Add<UIPlayAnimation>(Build.Button(Build.Child(root, "Sprite_WhiteBgYes"), "Button_Yes", null, null).gameObject);
			Build.Add<UIPlayAnimation>(Build.Button(Build.Child(root, "Sprite_WhiteBgNo"), "Button_No", null, null).gameObject);
		}

		#endregion

		#region Store

		static readonly string[] StoreButtons =
		{
			"CoinsPack1Button", "CoinsPack2Button", "CoinsPack3Button", "CoinsPack4Button",
			"LivesBuyButton", "ThunderBuyButton", "ExtraMovesBuyButton", "ShieldBuyButton", "TimerBuyButton",
			"ColorChanger0BuyButton", "ColorChanger1BuyButton", "ColorChanger2BuyButton", "ColorChanger3BuyButton", "ColorChanger4BuyButton",
			"ColorChangerBundleBuyButton",
			"ColorSmasher01BuyButton", "ColorSmasher02BuyButton", "ColorSmasher03BuyButton", "ColorSmasher04BuyButton", "ColorSmasher12BuyButton",
			"ColorSmasher13BuyButton", "ColorSmasher14BuyButton", "ColorSmasher23BuyButton", "ColorSmasher24BuyButton", "ColorSmasher34BuyButton",
			"Bundle0BuyButton:Bundle0Buy", "Bundle1BuyButton:Bundle1Buy", "Bundle2BuyButton:Bundle2Buy", "Bundle3BuyButton:Bundle3Buy",
			"Bundle4BuyButton:Bundle4Buy", "Bundle5BuyButton:Bundle5Buy", "Bundle6BuyButton:Bundle6Buy",
			"ColorChangersHelpButton", "ColorSmashersHelpButton", "ThunderHelpButton", "ExtraMovesHelpButton", "ShieldHelpButton",
			"TimerHelpButton", "NewWorldHelpButton", "ColorChangerBundleHelpButton", "ColorSmasherBundleHelpButton",
			"StoreCloseButton:CloseButton",
		};

		static void Store(GameObject root)
		{
			GuiStoreScreenButtons handler = Build.Add<GuiStoreScreenButtons>(root);
			Build.Add<BoxCollider>(Build.Panel(root, "StoreScreenCollider").gameObject);

			GameObject main = Build.Panel(root, "GuiStoreScreenPanel").gameObject;
			CoinsGroup(main);
			Buttons(main, handler, StoreButtons);

			// The help panel prefabs are put under the object tagged HelpPanelParent.
			Build.Panel(root, "GuiStoreHelpScreensPanel").gameObject.tag = "HelpPanelParent";

			// The confirm dialog IAPManager opens; inactive at load, so its Yes and No carry their
			// ButtonClickEventMono already.
			GameObject sure = Build.Panel(root, "Group_AreYouSure").gameObject;
			sure.SetActive(false);
			GameObject powerup = Build.Child(sure, "Group_Powerup");
			for (int i = 0; i < 3; i++)
				Build.Label(Build.Sprite(powerup, "Sprite_Powerup" + i).gameObject, "Label_Powerup" + i + "Amount");
			Labels(powerup, "Label_Plus1", "Label_Plus2");
			Build.Label(sure, "Label_Sure");
			foreach (string name in new[] { "Button_Yes", "Button_No" })
			{
				GameObject button = Build.Button(sure, name, null, null).gameObject;
				Build.Add<ButtonClickEventMono>(button);
				Build.Add<UIPlayAnimation>(button);
			}
		}

		#endregion

		#region Settings, trophies, credits

		static void Settings(GameObject root)
		{
			Build.Add<UIPanel>(root);
			GuiSettingsScreenButtons handler = Build.Add<GuiSettingsScreenButtons>(root);
			Build.Sprite(root, "SettingsScreenFg");

			// Each slider carries its own GuiSettingsScreenButtons, which tells the two apart by its object's name.
			foreach (string name in new[] { "SoundSliderBg", "MusicSliderBg" })
			{
				GameObject slider = Build.Child(root, name);
				Build.Add<UISlider>(slider).onChange.Add(new EventDelegate(Build.Add<GuiSettingsScreenButtons>(slider), "OnSliderValueChanged"));
			}

			Buttons(root, handler, "TrophiesButton", "TutorialsButton", "CreditsButton", "SettingsCloseButton:CloseButton");
			GameObject quit = Build.Child(root, "QuitLevelGroup");
			Buttons(quit, handler, "QuitLevelButton");
			Build.Label(quit, "QuitLevelLabel");
			Buttons(Build.Child(root, "RestartLevelGroup"), handler, "RestartLevelButton:RestartLevel");
		}

		/// <summary>
		/// The trophy categories: the name the achievements use (sprite and label keys) and the handler prefix.
		/// </summary>
		static readonly string[] TrophyNames =
		{
			"Lord Red", "Yellow Crown", "Prince Of Green", "Blue Queen", "Royal Purple",
			"Chain Mage", "Master Merger", "Point Master", "Break Enemy", "Cold Hearted",
		};

		/// <summary>
		/// The world bars in world order: sprite key, handler prefix.
		/// </summary>
		static readonly string[,] WorldTrophies =
		{
			{ "Big Lover", "BigLover" }, { "Mellow Fellow", "MellowFellow" }, { "Green Win", "GreenPeas" },
			{ "Cold Flyer", "ColdFlyer" }, { "Thunder Wonder", "ThunderWonder" }, { "Tasty Orange", "TastyOrange" },
			{ "Hue Wee", "HueWee" }, { "Feline Feeling", "FelineFeeling" }, { "Smelly Jelly", "SmellyJelly" },
			{ "Problem Solver", "ProblemSolver" },
		};

		static void Achievements(GameObject root)
		{
			GuiAchievementsScreenButtons handler = Build.Add<GuiAchievementsScreenButtons>(root);
			GameObject panel = Build.Panel(root, "GuiAchievementsScreenPanel").gameObject;
			Buttons(panel, handler, "AchievementsCloseButton:CloseButton");

			foreach (string trophy in TrophyNames)
			{
				GameObject group = Build.Child(panel, trophy + "Group");
				Build.Sprite(group, trophy + "BarFg");
				for (int tier = 1; tier <= 9; tier++)
					Build.Label(group, trophy + "Numbers" + tier);
				ShareButtons(group, handler, trophy.Replace(" ", ""));
			}

			for (int i = 0; i < WorldTrophies.GetLength(0); i++)
			{
				GameObject group = Build.Child(panel, WorldTrophies[i, 0] + "Group");
				Build.Sprite(group, WorldTrophies[i, 0] + "BarFg");
				ShareButtons(group, handler, WorldTrophies[i, 1]);
			}
		}

		static void ShareButtons(GameObject parent, MonoBehaviour handler, string prefix)
		{
			Buttons(parent, handler, prefix + "TwitterButton:" + prefix + "Twitter", prefix + "FacebookButton:" + prefix + "Facebook");
		}

		static void Credits(GameObject root)
		{
			GameObject panel = Build.Panel(root, "GuiCreditsScreenPanel").gameObject;
			Buttons(panel, Build.Add<GuiCreditsScreenButtons>(root), "CreditsCloseButton:CloseButton");
		}

		#endregion
	}
}
