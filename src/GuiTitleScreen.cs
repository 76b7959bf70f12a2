/*
 * Drives the title screen. Every button gets a grey pressed tint and a click sound, Escape quits
 * the application, the title drip slides down only on the first Show, and FadeIn shows the screen
 * and fades the GameCamera panel in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiTitleScreen : GuiScreen 
{
	private bool isConnectMenuShowing = false;
	private bool isSettingsMenuShowing = false;

	private UIPanel _mainPanel;

	private UITexture titleDripSprite;
	private bool hasPlayedTitleDrip = false;

	public GuiTitleScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict) : base(go, buttonsDict, spritesDict, labelsDict)
	{
		foreach (UIButton button in buttonsDict.Values)
		{
			button.pressed = Color.grey;

			ButtonClickEventMono buttonClickEvent = button.gameObject.AddComponent<ButtonClickEventMono>();
			buttonClickEvent.ClickedEvent += delegate
			{
				AudioManagerMono.Instance.PlayButtonClickedSound();
			};
		}

		// This panel is found by name anywhere in the scene, not under go, and FadeInCo fades it.
		_mainPanel = GameObject.Find("GameCamera").GetComponent<UIPanel>();

		titleDripSprite = go.transform.FindChild("TitleDrip").GetComponent<UITexture>();
	}

	public UISprite PlayButtonSprite { get { return Sprites["PlayButton"]; } }

	public override void Show()
	{
		base.Show();

		//play title drip
		if (!hasPlayedTitleDrip)
		{
			ManagerMono.Instance.StartCoroutine(PlayTitleDripCo());

			hasPlayedTitleDrip = true;
		}
	}
	public override void Hide()
	{
		base.Hide();
	}

	/// <summary>
	/// 50 fixed steps of 9.6 move the texture 480 units down. The flag in Show keeps this to once
	/// per instance.
	/// </summary>
	private IEnumerator PlayTitleDripCo()
	{
		for (int i = 0; i < 50; i++)
		{
			titleDripSprite.transform.localPosition -= new Vector3(0f, 9.6f, 0f);
			yield return new WaitForFixedUpdate();
		}
	}

	public override void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (ScreenManager.Instance.currentActiveScreen == this && ScreenManager.Instance.CanClickButtons)
			{
				Application.Quit();
			}
		}
	}
	public void FadeIn()
	{
		ManagerMono.Instance.StartCoroutine(FadeInCo());
	}
	/// <summary>
	/// Show and the world screen data run before the fade. Alpha then goes up by 1/24 on each of 24
	/// fixed steps and reaches about 1 after 25 fixed updates.
	/// </summary>
	private IEnumerator FadeInCo()
	{
		Show();
		ScreenManager.Instance.WorldScreen.SetWorldScreenData();

		_mainPanel.alpha = 0f;
		yield return new WaitForFixedUpdate();

		int frameTime = 24;
		for (int i = 0; i < frameTime; i++)
		{
			yield return new WaitForFixedUpdate();
			_mainPanel.alpha += 1.0f / frameTime;
		}
	}

	public UIButton PlayButton { get { return Buttons["PlayButton"]; } }
}
