/*
 * Shows the extra-moves offer panel with the player's coin total and holds the yes and no
 * callbacks supplied by the caller until the screen is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiExtraMovesScreen : GuiScreen
{
    UIPanel mainPanel;
    UILabel label_coins;

    /// <summary>
    /// Set by ShowPanel and cleared by Hide, so they are null whenever the screen is hidden,
    /// including after construction.
    /// </summary>
    public System.Action YesCallback;
    public System.Action NoCallback;

    public GuiExtraMovesScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        mainPanel = go.GetComponent<UIPanel>();
        label_coins = go.transform.FindChild("Group_YourCoins/Label_Coins").GetComponent<UILabel>();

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

    public void UpdateCoins()
    {
        // {0:n0} groups thousands, e.g. 1500 coins reads 1,500.
        label_coins.text = string.Format("{0:n0}", Player.Coins);
    }

    public void ShowPanel(System.Action yesCallback, System.Action noCallback)
    {
        AudioManagerMono.Instance.PlayCreateNewTileSound();
        label_coins.text = string.Format("{0:n0}", Player.Coins); 
        YesCallback = yesCallback;
        NoCallback = noCallback;
                    
        // Same placement as other screens, y reset to 0 and highest depth, done after the
        // callbacks are stored.
        mainPanel.transform.localPosition = new Vector3(mainPanel.transform.localPosition.x, 0, mainPanel.transform.localPosition.z);
        mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;
        base.Show();
    }

    public override void Hide()
    {
        // The constructor's Hide call reaches this override too.
        YesCallback = null;
        NoCallback = null;
        base.Hide();
    }
}
