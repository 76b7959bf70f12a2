/*
 * Shows the credits panel over other panels and closes it, together with the settings screen, when
 * Escape is pressed while it is the active screen and buttons are clickable; every button only
 * plays the click sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiCreditsScreen : GuiScreen
{
    UIPanel mainPanel;

    public GuiCreditsScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        mainPanel = go.transform.FindChild("GuiCreditsScreenPanel").GetComponent<UIPanel>();

        foreach (UIButton button in buttonsDict.Values)
        {
            ButtonClickEventMono buttonClickEventMono = button.gameObject.AddComponent<ButtonClickEventMono>();

            buttonClickEventMono.ClickedEvent += () =>
            {
                AudioManagerMono.Instance.PlayButtonClickedSound();
            };
        }

        Hide();
    }

    public override void Show()
    {
        // Resetting y to 0 and taking the highest depth puts the panel in view and in front before
        // base.Show.
        mainPanel.transform.localPosition = new Vector3(mainPanel.transform.localPosition.x, 0, mainPanel.transform.localPosition.z);
        mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;
        base.Show();
    }

    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The guard keeps Escape from closing screens when another screen is active or input
            // is locked.
            if (ScreenManager.Instance.currentActiveScreen == this && ScreenManager.Instance.CanClickButtons)
            {
                AudioManagerMono.Instance.PlayButtonClickedSound();
                ScreenManager.Instance.Hide(ScreenManager.Instance.CreditsScreen);
                ScreenManager.Instance.Hide(ScreenManager.Instance.SettingsScreen);
            }
        }
    }
}
