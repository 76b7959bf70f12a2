using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Concrete class that handles the GUI Screen for this game mode.
/// On Instantiation, creates the required dictionaries to handle
/// each GUI entity, fetching their references via "GameObject.Find" 
/// command; that is why GUI entities' name are very important, and 
/// shouldn't be without a Regex match, for example: 
/// GameObject Button := "TapButton" (Regex := "(^\w+)(Button$)").
/// </summary>
public class GuiLevelScreen : GuiScreen
{
    /// <summary>
    /// Star overlay x offset indexed by stars earned (0-3); StarsEarned above 3 would be out of
    /// range.
    /// </summary>
    int[] _starPositions = new int[] { 0, 30, 14, 0 };

    #region Instantiation
    /// <summary>
    /// Channels are kept on a 0-255 scale and divided by 255 when read, so they are not usable as
    /// Color directly.
    /// </summary>
    public static Color[] WorldBackgroundColors = new Color[]
    {
        new Color(255, 25, 25), //  R
        new Color(255, 216, 0), //  Y
        new Color(152, 212, 38), //  Gr
        new Color(41, 202, 220), //   Ice
        new Color(155, 51, 228), //   H
        new Color(255, 140, 4), //    O
        new Color(4, 116, 225), //    B
        new Color(255, 144, 202), //  P
        new Color(141, 112, 204), //  Lav
        new Color(00, 183, 175), //   T
    };

    /// <summary>
    /// Indexed by world number, in the same order as WorldBackgroundColors and the unlock button
    /// texts.
    /// </summary>
    public static string[] WorldNames = new string[]
    {
        "RED\nLOVE", //  R
        "YELLOW\nMELLOW", //  Y
        "GREEN\nPEAS", //  Gr
        "ICE\nHIGH", //   Ice
        "PURPLE\nTHUNDER", //   H
        "ORANGE\nSMASH", //    O
        "BLUE\nHUE", //    B
        "PINK\nJAGUAR", //  P
        "LAVENDER\nBENDER", //  Lav
        "TURQUOISE\nTROUBLES", //   T
    };

    /// <summary>
    /// Constructor. Fetch references, set callbacks and 
    /// add 'listeners' to each widget in Gui and Buttons.
    /// </summary>
    public GuiLevelScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        // To all buttons in this screen, add a button click  event sound!
        foreach (var button in buttonsDict.Values)
        {
            var buttonClickEvent = button.gameObject.AddComponent<ButtonClickEventMono>();
            buttonClickEvent.ClickedEvent += () => { AudioManagerMono.Instance.PlayButtonClickedSound(); };
        }

        Hide();
    }
    #endregion
    
    public override void Hide()
    {
        // Ends the pulse loop of any running ButtonMoves coroutine on its next step, and one still
        // waiting never starts.
        _areButtonsMoving = false;
        _buttonMovesStarted++;
        base.Hide();
    }

    bool _areButtonsMoving = false;
    int _buttonMovesStarted;
    /// <summary>
    /// After 1.5 s, pulses the container in a 40-step cycle: grow, shrink, grow more, shrink, then
    /// rest for 20 steps.
    /// </summary>
    IEnumerator ButtonMoves(Transform levelContainer)
    {
        int started = ++_buttonMovesStarted;
        yield return new WaitForSeconds(1.5f);
        if (started != _buttonMovesStarted)
            yield break;

        _areButtonsMoving = true;

        int peakValue = 0;
        // Sets the start scale, so each cycle ends back at 0.8 and the pulses do not drift.
        levelContainer.localScale = new Vector3(0.8f, 0.8f, 1.0f);

        while (_areButtonsMoving)
        {
            if (peakValue % 40 == 0)
                peakValue = 0;

            if (peakValue < 5)
                levelContainer.localScale += new Vector3(0.01f, 0.01f, 0f);
            else if (peakValue < 10)
                levelContainer.localScale -= new Vector3(0.01f, 0.01f, 0f);
            else if (peakValue < 15)
                levelContainer.localScale += new Vector3(0.011f, 0.011f, 0f);
            else if (peakValue < 20)
                levelContainer.localScale -= new Vector3(0.011f, 0.011f, 0f);

            peakValue++;
            yield return new WaitForFixedUpdate();
        }
    }

    #region On "Show/Hide"
    override public void Show()
    {
        base.Show();
        // Stops a previous pulse before SetLevelScreenData starts a new one; an old coroutine still
        // waiting out its 1.5 s then ends without pulsing.
        _areButtonsMoving = false;

        SetLevelScreenData(ManagerMono.Instance.CurrentWorld);
    }
    #endregion
    
    #region Level Buttons

    public Transform LevelContainer(int i)
    {
        return Buttons["LevelTile" + i].transform.parent;
    }

    /// <summary>
    /// Gets the LevelButton UIButton component.
    /// Each Level Button is created in a for loop 
    /// from 0 to 24. LevelTile0 is the world 1 let's say. 
    /// The following 24 buttons are named as LevelTile1...LevelTile24.
    /// These buttons are created as children and its parents is LevelTile0. 
    /// </summary>
    /// <value>The LevelButton UIButton.</value>
    public UIButton LevelButton(int i)
    {
        return Buttons["LevelTile" + i];
    }


    /// <summary>
    /// Gets the LevelSprite UISprite component.
    /// Each Level Button is created in a for loop 
    /// from 0 to 24. LevelTile0 is the world 1 let's say. 
    /// The following 24 buttons are named as LevelTile1...LevelTile24.
    /// These buttons are created as children and its parents is LevelTile0. 
    /// </summary>
    /// <value>The LevelSprite UISprite.</value>
    public UISprite LevelSprite(int i)
    {
        return Sprites["LevelTile" + i];
    }

    /// <summary>
    /// Gets the LevelSpriteButton UIButton component.
    /// Each Level Button is created in a for loop 
    /// from 0 to 24. LevelTile0 is the world 1 let's say. 
    /// The following 24 buttons are named as LevelTile1...LevelTile24.
    /// These buttons are created as children and its parents is LevelTile0. 
    /// </summary>
    /// <value>The LevelSpriteButton UIButton.</value>
    public UIButton LevelSpriteButton(int i)
    {
        return Buttons["LevelTile" + i];
    }

    /// <summary>
    /// Gets the LevelStarsFgSprite UISprite component.
    /// Each Level Button is created in a for loop 
    /// from 0 to 24. LevelTile0 is the world 1 let's say. 
    /// The following 24 buttons are named as LevelTile1...LevelTile24.
    /// These buttons are created as children and its parents is LevelTile0. 
    /// </summary>
    /// <value>The LevelStarsFgSprite UISprite.</value>
    public UISprite LevelStarsFgSprite(int i)
    {
        return Sprites["LevelStarsFg" + i];
    }

    /// <summary>
    /// Gets the LevelNumberLabel UILabel component.
    /// Each Level Button is created in a for loop 
    /// from 0 to 24. LevelTile0 is the world 1 let's say. 
    /// The following 24 buttons are named as LevelTile1...LevelTile24.
    /// These buttons are created as children and its parents is LevelTile0. 
    /// </summary>
    /// <value>The LevelNumberLabel UILabel.</value>
    public UILabel LevelNumberLabel(int i)
    {
        return Labels["LevelNumber" + i];
    }
    #endregion

    #region World Score Bar
    /// <summary>
    /// Gets the WorldStarsEarnedFg Sprite from Dictionary "WorldStarsEarnedFg" key.
    /// </summary>  
    /// <value>The WorldStarsEarnedFg Sprite.</value>
    public UISprite WorldStarsEarnedFg
    {
        get
        {
            return  Sprites["WorldStarsEarnedFg"];
        }
    }

    /// <summary>
    /// Gets the WorldStarsEarnedLabel Label from Dictionary "WorldStarsEarnedLabel" key.
    /// </summary>  
    /// <value>The WorldStarsEarnedLabel Label.</value>
    public UILabel WorldStarsEarnedLabel
    {
        get
        {
            return Labels["WorldStarsEarnedLabel"];
        }
    }

    /// <summary>
    /// Gets the LevelScreenTitle Label.
    /// </summary><value>The title of the level screen.</value>
    public UILabel LevelScreenTitle
    {
        get
        {
            return Labels["LevelScreenTitle"];
        }
    }

    /// <summary>
    /// Gets the LevelScreenBg Sprite from Dictionary "LevelScreenBg" key.
    /// </summary>  
    /// <value>The LevelScreenBg Sprite.</value>
    public UISprite WorldBackground
    {
        get
        {
            return Sprites["LevelScreenBg"];
        }
    }
    #endregion

    #region Lives Counter

    public UILabel NumberOfLivesLabel
    {
        get
        {
            return Labels["NumberOfLives"];
        }
    }

    public UILabel LivesCounterLabel
    {
        get
        {
            return Labels["LivesCounter"];
        }
    }

    void SetNumberOfLives()
    {
        NumberOfLivesLabel.text = TimeManager.Instance.NumLives.ToString();
    }

    public void UpdateLivesCounterLabel()
    {
        // Shows minutes and seconds padded to two digits, for example 04:07.
        LivesCounterLabel.text = string.Format("{0:00}:{1:00}", TimeManager.Instance.MinutesLeft, TimeManager.Instance.SecondsLeft);
        SetNumberOfLives();

        // Check is timer label should be visible
        ShouldSetLivesTimerActive();
    }

    void ShouldSetLivesTimerActive()
    {
        // The refill countdown is shown only while lives are below the maximum.
        if (TimeManager.Instance.NumLives >= TimeManager.Instance.MAX_NUM_LIVES)
            Hide(LivesCounterLabel);
        else
            Show(LivesCounterLabel);
    }
    #endregion

    public override void Update()
    {
        UpdateLivesCounterLabel();

        if (Input.GetKeyDown(KeyCode.Escape)
         && ScreenManager.Instance.currentActiveScreen == this
         && ScreenManager.Instance.CanClickButtons)
        {// The Escape is received, so if this screen is opened
            AudioManagerMono.Instance.PlayButtonClickedSound();
            ScreenManager.Instance.Hide(ScreenManager.Instance.LevelScreen);
            ScreenManager.Instance.Show(ScreenManager.Instance.WorldScreen);
            // Brief input lock so the Escape press does not also trigger the world screen.
            ScreenManager.Instance.DisableButtonsFor(0.4f);
        }
    }


    public void SetLevelScreenData(int world)
    {
        LevelScreenTitle.text = GetLevelScreenTitle(world);
        var color = GetWorldBackgroundColor(world);

        WorldBackground.color = color;

        // 25 levels at 3 stars each make the 75 total per world.
        WorldStarsEarnedLabel.text = Player.AllSavedWorldData[world].StarsEarned.ToString() + "/75";
        WorldStarsEarnedFg.fillAmount = (float)Player.AllSavedWorldData[world].StarsEarned / 75f;

        int lastLevelUnlocked = 0;
        bool isLockedLevelFound = false;
        for (int i = 0; i < 25; i++)
        {
            // Levels are numbered across worlds: level i of world 2 is save slot 50 + i and is
            // shown as 51 + i.
            int levelIndex = world * 25 + i;

            LevelNumberLabel(i).text = (levelIndex + 1).ToString();

            if (Player.AllSavedLevelData[levelIndex].IsUnlocked == 1)
            { // If Level is unlocked, must display the number of stars earned

                LevelButton(i).collider.enabled = true;
                LevelSpriteButton(i).normalSprite = "StageScreenTileWorld" + world;
                LevelStarsFgSprite(i).fillAmount = (float)Player.AllSavedLevelData[levelIndex].StarsEarned / 3f;
                LevelNumberLabel(i).color = Color.black;
                LevelSprite(i).depth = 1;
                LevelNumberLabel(i).depth = 2;
                LevelStarsFgSprite(i).depth = 3;


                LevelStarsFgSprite(i).gameObject.SetActive(true);
                LevelStarsFgSprite(i).transform.localPosition = new Vector3(
                                                                _starPositions[Player.AllSavedLevelData[levelIndex].StarsEarned],
                                                                LevelStarsFgSprite(i).transform.localPosition.y,
                                                                LevelStarsFgSprite(i).transform.localPosition.z);
            }
            else
            { // If Level is NOT unlocked, must block the Level Button
                // Only the first locked level is taken.
                if (!isLockedLevelFound)
                {
                    lastLevelUnlocked = i;
                    isLockedLevelFound = true;
                }

                LevelButton(i).collider.enabled = false;

                LevelSpriteButton(i).normalSprite = "StageScreenTileLocked" + world;
                LevelStarsFgSprite(i).fillAmount = 0;

                // Change number alpha to 40%
                LevelNumberLabel(i).color = new Color(0.4f, 0.4f, 0.4f, 0.4f);

                LevelSprite(i).depth = 1;
                LevelNumberLabel(i).depth = 2;
                LevelStarsFgSprite(i).depth = 3;

                LevelStarsFgSprite(i).gameObject.SetActive(false);
            }
        }

        // With no locked level, the last tile (24) pulses instead.
        if (!isLockedLevelFound)
        {
            lastLevelUnlocked = 24;
            ManagerMono.Instance.StartCoroutine(ButtonMoves(LevelContainer(lastLevelUnlocked)));
        }

        if (isLockedLevelFound)
        {
            // The first locked level is opened as the next to play, drawn above its neighbours,
            // and pulsed.
            LevelButton(lastLevelUnlocked).collider.enabled = true;

            LevelSpriteButton(lastLevelUnlocked).normalSprite = "StageScreenTileWorld" + world;

            // Necessary because we have based fill on stars that come from database, else will
            // assume always another value!
            LevelStarsFgSprite(lastLevelUnlocked).fillAmount = 0;

            LevelNumberLabel(lastLevelUnlocked).color = Color.white;

            LevelSprite(lastLevelUnlocked).depth = 3;
            LevelNumberLabel(lastLevelUnlocked).depth = 4;
            LevelStarsFgSprite(lastLevelUnlocked).depth = 5;

            LevelStarsFgSprite(lastLevelUnlocked).gameObject.SetActive(true);

            ManagerMono.Instance.StartCoroutine(ButtonMoves(LevelContainer(lastLevelUnlocked)));
        }

    }

    public static Color GetWorldBackgroundColor(int worldNumber)
    {
        // Converts the 0-255 channel values to Unity's 0-1 range with full alpha.
        return new Color(
            WorldBackgroundColors[worldNumber].r / 255f,
            WorldBackgroundColors[worldNumber].g / 255f,
            WorldBackgroundColors[worldNumber].b / 255f);

    }

    public static string GetLevelScreenTitle(int worldNumber)
    {
        return WorldNames[worldNumber];
    }
}
