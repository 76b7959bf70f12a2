/*
 * Shows tutorial overlays made from prefabs. GetTutorialFromName builds an overlay by name and,
 * for some names, first sets the tutorial state, reshapes or disables tiles, or disables the game
 * buttons. LoadTutorialScreen fades the screen in with one overlay. LoadNextTutorialScreen follows
 * each overlay's NextTutorialName until no overlay follows. HideTutorialScreen or FadeOutCo
 * removes the current overlay, and HideTutorialScreen also restores tiles, buttons and the
 * tutorial state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiTutorialScreen : GuiScreen
{
	private UIPanel _mainPanel;

	/// <summary>
	/// Holds the overlay now shown; lastTutorialGo holds the outgoing one for one fixed step while
	/// the next is being built.
	/// </summary>
	private GameObject currentTutorialGo;
	private GameObject lastTutorialGo;

	//tutorial level 0
	private GameObject tutorialOverlayPanel;

	//tutorial level 1
	private GameObject tutorialRotateOverlay;
	private GameObject tutorialFusingSameOverlay;
	private GameObject tutorialFusingDifOverlay;
	private GameObject tutorialFusingBombOverlay;
	private GameObject tutorialClickingBombOverlay;
	private GameObject tutorialEnemyOverlay;

	//intro
	private GameObject tutorialIntroPanel;
	private GameObject tutorialIntro1Panel;
	private GameObject tutorialIntro2Panel;
	private GameObject tutorialIntro3Panel;

	public GuiTutorialScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict) : base(go, buttonsDict, spritesDict, labelsDict)
	{
		// Prefabs are only loaded here. Nothing is instantiated until GetTutorialFromName asks for
		// it.
		_mainPanel = go.GetComponent<UIPanel>();

		//tutorial level 0
		tutorialOverlayPanel = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialOverlayPanel");

		//tutorial level 1
		tutorialRotateOverlay = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialRotateOverlay");
		tutorialFusingSameOverlay = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialFusingSameOverlay");
		tutorialFusingDifOverlay = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialFusingDifOverlay");
		tutorialFusingBombOverlay = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialFusingBombOverlay");
		tutorialClickingBombOverlay = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialClickingBombOverlay");
		tutorialEnemyOverlay = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialEnemyOverlay");

		//intro
		tutorialIntroPanel = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialIntroPanel");
		tutorialIntro1Panel = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialIntro1Panel");
		tutorialIntro2Panel = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialIntro2Panel");
		tutorialIntro3Panel = (GameObject)Resources.Load("Prefabs/Tutorials/GuiTutorialIntro3Panel");

		Hide();
	}

	/// <summary>
	/// An unknown name matches no case, so it has no side effects and returns null.
	/// LoadNextTutorialScreenCo treats null as the end of the chain.
	/// </summary>
	private GameObject GetTutorialFromName(string tutorialName)
	{
		GameObject ret = null;
		Vector3 position = Vector3.zero;

		switch (tutorialName)
		{
			//tutorial level 0
			case "GuiTutorialOverlayPanel":
				//disable buttons
				TutorialManager.instance.SetTutorialState(TutorialManager.TutorialState.Nothing);
				ScreenManager.Instance.GameScreen.DisableSettingsAndStoreButtons();
				ScreenManager.Instance.GameScreen.DisableGameInventory();

				// These six overrides use the same positions and values as the FusingDif and
				// FusingBomb cases, so the board is set up for those later steps.
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(1, 3), 1, 0, 1);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(1, 4), 1, 0, 2);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(5, 4), 0, 1, 2);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(5, 5), 0, 2, 1);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(5, 6), 0, 1, 2);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(5, 7), 0, 2, 1);

				ManagerMono.Instance.DisableAllTiles();

				// These two overrides come after DisableAllTiles; the six above come before it.
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(3, 3), 0, 0, 1);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(3, 4), 0, 0, 1);

				ret = Object.Instantiate(tutorialOverlayPanel) as GameObject;
				position = tutorialOverlayPanel.transform.position;
				break;

			//tutorial level 1
			case "GuiTutorialRotateOverlay":
				TutorialManager.instance.SetTutorialState(TutorialManager.TutorialState.RotatingTiles);
				ret = Object.Instantiate(tutorialRotateOverlay) as GameObject;
				position = tutorialRotateOverlay.transform.position;
				break;
			case "GuiTutorialFusingSameOverlay":
				TutorialManager.instance.SetTutorialState(TutorialManager.TutorialState.FusingSameColorTiles);
				ret = Object.Instantiate(tutorialFusingSameOverlay) as GameObject;
				position = tutorialFusingSameOverlay.transform.position;
				break;
			case "GuiTutorialFusingDifOverlay":
				ManagerMono.Instance.DisableAllTiles();
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(1, 3), 1, 0, 1);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(1, 4), 1, 0, 2);

				TutorialManager.instance.SetTutorialState(TutorialManager.TutorialState.FusingDifColorTiles);
				ret = Object.Instantiate(tutorialFusingDifOverlay) as GameObject;
				position = tutorialFusingDifOverlay.transform.position;
				break;
			case "GuiTutorialFusingBombOverlay":
				ManagerMono.Instance.DisableAllTiles();
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(5, 4), 0, 1, 2);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(5, 5), 0, 2, 1);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(5, 6), 0, 1, 2);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(5, 7), 0, 2, 1);

				TutorialManager.instance.SetTutorialState(TutorialManager.TutorialState.FusingBomb);
				ret = Object.Instantiate(tutorialFusingBombOverlay) as GameObject;
				position = tutorialFusingBombOverlay.transform.position;
				break;
			case "GuiTutorialClickingBombOverlay":
				ManagerMono.Instance.DisableAllTiles();

				TutorialManager.instance.SetTutorialState(TutorialManager.TutorialState.ClickingBomb);
				ret = Object.Instantiate(tutorialClickingBombOverlay) as GameObject;
				position = tutorialClickingBombOverlay.transform.position;
				break;
			case "GuiTutorialEnemyOverlay":
				//disable buttons
				ScreenManager.Instance.GameScreen.DisableSettingsAndStoreButtons();
				ScreenManager.Instance.GameScreen.DisableGameInventory();

				ManagerMono.Instance.DisableAllTiles();
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(1, 2), 1, 2, 3);
				ManagerMono.OverrideTile(TileTypes.Normal, new GridPosition(1, 3), 1, 2, 3);

				TutorialManager.instance.SetTutorialState(TutorialManager.TutorialState.HittingEnemy);
				ret = Object.Instantiate(tutorialEnemyOverlay) as GameObject;
				position = tutorialEnemyOverlay.transform.position;
				break;

			//intro
			case "GuiTutorialIntroPanel":
				ret = Object.Instantiate(tutorialIntroPanel) as GameObject;
				position = tutorialIntroPanel.transform.position;
				break;
			case "GuiTutorialIntro1Panel":
				ret = Object.Instantiate(tutorialIntro1Panel) as GameObject;
				position = tutorialIntro1Panel.transform.position;
				break;
			case "GuiTutorialIntro2Panel":
				ret = Object.Instantiate(tutorialIntro2Panel) as GameObject;
				position = tutorialIntro2Panel.transform.position;
				break;
			case "GuiTutorialIntro3Panel":
				ret = Object.Instantiate(tutorialIntro3Panel) as GameObject;
				position = tutorialIntro3Panel.transform.position;
				break;
		}

		if (ret == null)
		{
			return null;
		}

		// Each overlay is placed under the tutorial screen object at scale one. The prefab asset's
		// position is used as its local position.
		ret.transform.parent = ScreenManager.Instance.TutorialScreen.GameObject.transform;
		ret.transform.localScale = Vector3.one;
		ret.transform.localPosition = position;


		return ret;
	}

	/// <summary>
	/// StartCoroutine runs FadeInCo up to its first yield, so Show and the zero alpha take effect
	/// before the overlay is built. The fadeIn argument is not read.
	/// </summary>
	public void LoadTutorialScreen(string tutorialName, bool fadeIn = true)
	{
		FadeIn();
		currentTutorialGo = GetTutorialFromName(tutorialName);
		currentTutorialGo.SetActive(true);
	}
	/// <summary>
	/// This undoes what the level 0 and enemy cases disable: it clears the tutorial state and turns
	/// the settings and store buttons, the inventory and all tiles back on.
	/// </summary>
	public void HideTutorialScreen()
	{
		if (currentTutorialGo != null)
		{
			Object.Destroy(currentTutorialGo);
		}

		TutorialManager.instance.SetTutorialState(TutorialManager.TutorialState.Nothing);
		ScreenManager.Instance.GameScreen.EnableSettingsAndStoreButtons();
		ScreenManager.Instance.GameScreen.EnableGameInventory();
		ManagerMono.Instance.EnableAllTiles();

		Hide();
	}
	public void LoadNextTutorialScreen()
	{
		ManagerMono.Instance.StartCoroutine(LoadNextTutorialScreenCo());
	}
	/// <summary>
	/// The next overlay is built before the old one is destroyed, and the old one lasts one more
	/// fixed step.
	/// </summary>
	private IEnumerator LoadNextTutorialScreenCo()
	{
		lastTutorialGo = currentTutorialGo;
		TutorialAnimations tutorialAnimations = lastTutorialGo.GetComponent<TutorialAnimations>();
		currentTutorialGo = GetTutorialFromName(tutorialAnimations.NextTutorialName);

		yield return new WaitForFixedUpdate();

		Object.Destroy(lastTutorialGo);

		//load next tutorial if not at the end
		if (currentTutorialGo != null)
		{
			currentTutorialGo.SetActive(true);
		}
	}
	/// <summary>
	/// With a positive delay the coroutine waits and then calls back with the default -1, so only
	/// the level check runs. Levels other than 0 and 1 load nothing.
	/// </summary>
	public void ShowTutorialScreens(float delay = -1)
	{
		if (delay > 0)
		{
			ManagerMono.Instance.StartCoroutine(ShowTutorialScreensDelayCo(delay));
		}
		else if (ManagerMono.Instance.CurrentLevel == 0)
		{
			ScreenManager.Instance.TutorialScreen.LoadTutorialScreen("GuiTutorialOverlayPanel");
		}
		else if (ManagerMono.Instance.CurrentLevel == 1)
		{
			ScreenManager.Instance.TutorialScreen.LoadTutorialScreen("GuiTutorialEnemyOverlay");
		}
	}
	private IEnumerator ShowTutorialScreensDelayCo(float delay)
	{
		yield return new WaitForSeconds(delay);

		ShowTutorialScreens();
	}

	public void FadeIn()
	{
		ManagerMono.Instance.StartCoroutine(FadeInCo());
	}
	public void FadeOut()
	{
		ManagerMono.Instance.StartCoroutine(FadeOutCo());
	}

	/// <summary>
	/// The panel takes the current highest depth so that overlays draw above the game screen.
	/// </summary>
	public override void Show()
	{
		_mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;

		base.Show();
	}
	/// <summary>
	/// Five fixed steps of 0.2 bring alpha from 0 to 1.
	/// </summary>
	private IEnumerator FadeInCo()
	{
		Show();
		_mainPanel.alpha = 0f;
		yield return new WaitForFixedUpdate();
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForFixedUpdate();
			_mainPanel.alpha += .2f;
		}

	}
	/// <summary>
	/// Alpha starts at 1 and reaches 0 after five steps of 0.2. The current overlay is destroyed
	/// only once the fade is done, and then the screen is hidden.
	/// </summary>
	public IEnumerator FadeOutCo()
	{
		_mainPanel.alpha = 1f;
		yield return new WaitForFixedUpdate();
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForFixedUpdate();
			_mainPanel.alpha -= .2f;
		}
		
		Object.Destroy(currentTutorialGo);

		Hide();
	}
}
