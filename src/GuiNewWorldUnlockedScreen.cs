/*
 * A popup that announces a newly unlocked world using the level screen's per-world tables. The
 * constructor takes the name label, prompt label and play button from the dictionaries by key, so
 * those keys must exist or construction throws. Given a world index, ShowPanel sets the panel to
 * the highest panel depth, plays a sound, and writes the world's name and button prompt. It then
 * tints the name and the button with the world colour before showing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiNewWorldUnlockedScreen : GuiScreen
{
    UIPanel mainPanel;
    UILabel label_unlockedName;
    UILabel label_unlockedButtonText;
    UIButton button_unlockedButton;

    #region Instantiation
    /// <summary>
    /// Constructor. Fetch references, set callbacks and 
    /// add 'listeners' to each widget in Gui and Buttons.
    /// </summary>
    public GuiNewWorldUnlockedScreen(GameObject go, 
                              Dictionary<string, 
                              UIButton> buttonsDict, 
                              Dictionary<string, UISprite> spritesDict, 
                              Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        mainPanel = go.GetComponent<UIPanel>();
        label_unlockedName = Labels["Label_NewWorldUnlockedName"];
        label_unlockedButtonText = Labels["Label_NewWorldUnlockedPrompt"];
        button_unlockedButton = Buttons["Button_NewWorldUnlockedPlay"];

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
    /// Indexed by world number alongside GuiLevelScreen.WorldNames and WorldBackgroundColors, which
    /// also hold ten entries each, so worldNumber must be 0 to 9.
    /// </summary>
    private static string[] WorldUnlockedButtonTexts = new string[]
    {
        "BE A RED LOVER",
        "BE A MELLOW FELLOW",
        "EAT SOME GREEN PEAS",
        "LETS GET ICE HIGH",
        "BRING THE PURPLE THUNDER",
        "GETTING SOME ORNGE SMASH",
        "RIDING THE BLUE HUE",
        "TAMING THE PINK JAGUAR",
        "BE A LAVENDER BENDER",
        "FACE THE TURQUOISE TROUBLES",
    };

    public void ShowPanel(int worldNumber)
    {
        mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;
        AudioManagerMono.Instance.PlayExtraMovesSound();

        // Setting the color 
        var color = Helper.RgbToColor(GuiLevelScreen.WorldBackgroundColors[worldNumber]);
        var worldName = GuiLevelScreen.WorldNames[worldNumber];
        var worldButtonText = WorldUnlockedButtonTexts[worldNumber];

        label_unlockedName.text = worldName;
        label_unlockedButtonText.text = worldButtonText;
        label_unlockedName.color = color;
        button_unlockedButton.defaultColor = color;

        base.Show();
    }

    public override void Hide()
    {
        // Only forwards to the base hide; the labels keep their last texts until the next
        // ShowPanel overwrites them.
        base.Hide();
    }
}
