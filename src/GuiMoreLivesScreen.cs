/*
 * A popup that shows the player's coin total and holds an action for a yes choice. ShowPanel
 * refreshes the coin label, stores the callback, moves the panel to vertical position zero, sets
 * its depth to the screen manager's highest panel depth and then shows it. Hide clears the stored
 * callback before hiding, so a later ShowPanel starts without the previous action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiMoreLivesScreen : GuiScreen
{
    UIPanel mainPanel;
    UILabel label_coins;

    public Action YesCallback;

    #region Instantiation
    /// <summary>
    /// Constructor. Fetch references, set callbacks and 
    /// add 'listeners' to each widget in Gui and Buttons.
    /// </summary>
    public GuiMoreLivesScreen(GameObject go, 
                              Dictionary<string, 
                              UIButton> buttonsDict, 
                              Dictionary<string, UISprite> spritesDict, 
                              Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        mainPanel = go.GetComponent<UIPanel>();

        // The label is found by a child path under the screen root, so renaming either object in
        // that path breaks construction.
        label_coins = go.transform.FindChild("Group_YourCoins/Label_Coins").GetComponent<UILabel>();

        // To all buttons in this screen, add a button click  event sound!
        foreach (var button in buttonsDict.Values)
        {
            var buttonClickEvent = button.gameObject.AddComponent<ButtonClickEventMono>();
            buttonClickEvent.ClickedEvent += () => { AudioManagerMono.Instance.PlayButtonClickedSound(); };
        }

        Hide();
    }
    #endregion

    /// <summary>
    /// Lets the coin total be refreshed while the panel is already open, using the same
    /// thousands-separated format as ShowPanel.
    /// </summary>
    public void UpdateCoins()
    {
        label_coins.text = string.Format("{0:n0}", Player.Coins);
    }
    
    public void ShowPanel(Action yesCallback)
    {        
        AudioManagerMono.Instance.PlayCreateNewTileSound();

        label_coins.text = string.Format("{0:n0}", Player.Coins);

        YesCallback = yesCallback;

        mainPanel.transform.localPosition = new Vector3(mainPanel.transform.localPosition.x, 0f, mainPanel.transform.localPosition.z);
        // The depth is set on every show, so the panel draws at the highest depth even if other
        // panels were opened after it was built.
        mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;

        base.Show();
    }

    public override void Hide()
    {
        YesCallback = null;
        base.Hide();
    }
}
