/*
 * Settings panel whose layout depends on whether a level is running: inside a level it grows
 * taller and shows the quit and restart groups. Show loads slider positions from SettingsManager
 * and raises the panel to the top depth; the public isOpen flag mirrors Show and Hide.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiSettingsScreen : GuiScreen
{
	private UISlider soundSlider;
	private UISlider musicSlider;
	private GameObject quitLevelGroup, restartLevelGroup;
    private UIPanel mainPanel;

    /// <summary>
    /// True between Show and Hide; the constructor's Hide starts it false.
    /// </summary>
    public bool isOpen;

	public GuiSettingsScreen(GameObject go, Dictionary<string,UIButton> buttonsDict,
	                         Dictionary<string,UISprite> spritesDict,
	                         Dictionary<string,UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
	{
        mainPanel = go.GetComponent<UIPanel>();
        
		soundSlider = go.transform.FindChild("SoundSliderBg").GetComponent<UISlider>();
		musicSlider = go.transform.FindChild("MusicSliderBg").GetComponent<UISlider>();

		foreach (UIButton btn in buttonsDict.Values)
        {
            ButtonClickEventMono clickEv = btn.gameObject.AddComponent<ButtonClickEventMono>();

            clickEv.ClickedEvent += delegate {
                AudioManagerMono.Instance.PlayButtonClickedSound();
            };
        }

		quitLevelGroup = go.transform.FindChild("QuitLevelGroup").gameObject;
		restartLevelGroup = go.transform.FindChild("RestartLevelGroup").gameObject;

		Hide();
    }

	// Properties

	public UIButton QuitLevelButton
	{
		get { return Buttons["QuitLevelButton"]; }
	}

	public UILabel QuitLevelLabel
	{
		get { return Labels["QuitLevelLabel"]; }
    }

    private UISprite Background
    {
        get { return Sprites["SettingsScreenFg"]; }
    }

	// Methods

	public override void Show()
    {
        isOpen = true;
        mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;
        base.Show();
		// Sliders are read from settings on every Show, so changes made elsewhere appear the next
		// time it opens.
		soundSlider.value = SettingsManager.instance.soundVolume;
		musicSlider.value = SettingsManager.instance.musicVolume;

		if (ManagerMono.Instance.IsInALevel)
		{
			// 920 fits the extra quit and restart rows; 652 is the shorter height without them.
			Background.height = 920;
			quitLevelGroup.SetActive(true);
			restartLevelGroup.SetActive(true);
		}

		else
		{
			Background.height = 652;
			quitLevelGroup.SetActive(false);
			restartLevelGroup.SetActive(false);
		}
    }

    public override void Hide()
    {
        base.Hide();
        isOpen = false;
    }

	public override void Update()
	{
		// Escape closes only as the active screen with clicks allowed, then locks input for 0.3 s
		// so the key press does not act twice.
		if (Input.GetKeyDown(KeyCode.Escape) && ScreenManager.Instance.currentActiveScreen == this && ScreenManager.Instance.CanClickButtons)
		{
			AudioManagerMono.Instance.PlayButtonClickedSound();
			ScreenManager.Instance.Hide(ScreenManager.Instance.SettingsScreen);
			ScreenManager.Instance.DisableButtonsFor(0.3f);
		}
    }
}
