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
public class GuiGameScreen : GuiScreen
{
    // Scrollviews
    Dictionary<string, UIScrollView> Scrollviews;

    // Gameobjects 
    GameObject _usePowerupPanel, _readyGroup, _setGroup, _goGroup, colliderWholeScreen;
    
    // Misc 
    float oldPoints;
    /// <summary>
    /// Target of the animated points label; oldPoints is the value currently shown and is moved
    /// toward this each fixed step.
    /// </summary>
    int newPoints;

    /// <summary>
    /// Each star reward flag makes its prompt and bar animation fire once per match;
    /// SetGameScreenData clears them.
    /// </summary>
    public bool HasDoneOneStarReward;
    public bool HasDoneTwoStarReward;
    public bool HasDoneThreeStarReward;
    
    /// <summary>
    /// One flag per countdown sound so each plays once; all five are cleared when the screen is
    /// shown and when the level is retried.
    /// </summary>
    public bool[] HasPlayedCountdownSounds =  new bool[5];
    
    #region Instantiation

    /// <summary>
    /// Every child looked up by name here must exist under go, or the constructor throws before the
    /// screen is hidden.
    /// </summary>
    public GuiGameScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict, Dictionary<string, UIScrollView> scrollviewDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        Scrollviews = scrollviewDict;

        _usePowerupPanel = go.transform.FindChild("UsePowerupPanel").gameObject;
        _readyGroup = go.transform.FindChild("ReadyGroup").gameObject;
        _setGroup = go.transform.FindChild("SetGroup").gameObject;
        _goGroup = go.transform.FindChild("GoGroup").gameObject;

        colliderWholeScreen = go.transform.FindChild("Panel_WholeScreenCollider").gameObject;

        // To all buttons in this screen, add a button click  event sound!
        foreach (var button in buttonsDict.Values)
        {
            var buttonClickEvent = button.gameObject.AddComponent<ButtonClickEventMono>();
            buttonClickEvent.ClickedEvent += () => { AudioManagerMono.Instance.PlayButtonClickedSound(); };
        }

        // The Ready/Set/Go groups and the powerup panel start hidden; other code shows them
        // through the getters below.
        Hide(_readyGroup);
        Hide(_setGroup);
        Hide(_goGroup);
        Hide(_usePowerupPanel);
        Hide();
    }
    #endregion

    #region On "Show/Hide"

    override public void Show()
    {
        base.Show();

        // The inventory is regenerated before the screen data is set, on every Show.
        ManagerMono.Instance.RegenerateGameInventory(-1);
        SetGameScreenData();
    }
    #endregion

    #region Methods (Enable/Disable) Buttons
    /// <summary>
    /// Enables the Settings and Store Buttons.
    /// </summary>
    public void EnableSettingsAndStoreButtons()
    {
        // The UIButton and its collider are switched together so the button neither reacts nor
        // catches touches.
        Buttons["BuyButton"].enabled = true;
        Buttons["BuyButton"].collider.enabled = true;
        Buttons["SettingsButton"].enabled = true;
        Buttons["SettingsButton"].collider.enabled = true;
    }
    
    /// <summary>
    /// Disables the Settings and Store Buttons.
    /// </summary>
    public void DisableSettingsAndStoreButtons()
    {
        Buttons["BuyButton"].enabled = false;
        Buttons["BuyButton"].collider.enabled = false;
        Buttons["SettingsButton"].enabled = false;
        Buttons["SettingsButton"].collider.enabled = false;
    }
    
    /// <summary>
    /// Disables this instance game inventory.
    /// </summary>
    public void DisableGameInventory()
    {
        // Requires an "InventoryScrollView" entry and a UIPlaySound on every button inside it, or
        // this throws.
        InventoryScrollView.enabled = false;

        foreach (UIButton btn in InventoryScrollView.GetComponentsInChildren<UIButton>())
        {
            btn.enabled = false;
            btn.GetComponent<UIPlaySound>().enabled = false;
        }
    }
    
    public void EnableButtons()
    {
        // The whole-screen collider blocks input to everything beneath it; deactivating it lets
        // taps through again.
        colliderWholeScreen.SetActive(false);
    }
    public void DisableButtons()
    {
        // Activating the full-screen collider swallows every tap without changing each button's
        // state.
        colliderWholeScreen.SetActive(true);
    }

    /// <summary>
    /// Enables this instance game inventory.
    /// </summary>
    public void EnableGameInventory()
    {
        InventoryScrollView.enabled = true;

        foreach (UIButton btn in InventoryScrollView.GetComponentsInChildren<UIButton>())
        {
            btn.enabled = true;
            btn.GetComponent<UIPlaySound>().enabled = true;
        }
    }
    #endregion

    #region Bool Getters/Setters

    /// <summary>
    /// Gets the ReadyGroup GameObject.
    /// </summary>
    /// <value>The ReadyGroup GameObject.</value>
    public GameObject ReadyGroup
    {
        get
        {
            return _readyGroup;
        }
    }

    /// <summary>
    /// Gets the SetGroup GameObject.
    /// </summary>
    /// <value>The SetGroup GameObject.</value>
    public GameObject SetGroup
    {
        get
        {
            return _setGroup;
        }
    }

    /// <summary>
    /// Gets the GoGroup GameObject.
    /// </summary>
    /// <value>The GoGroup GameObject.</value>
    public GameObject GoGroup
    {
        get
        {
            return _goGroup;
        }
    }
    #endregion
    
    /// <summary>
    /// Gets the Moves Label from Dictionary "Moves" key.
    /// </summary>
    /// <value>The Moves Label.</value>
    public UILabel Moves
    {
        get
        {
            return Labels["Moves"];
        }
    }
    
    /// <summary>
    /// Gets the Points Label from Dictionary "Points" key.
    /// </summary>
    /// <value>The Points Label.</value>
    public UILabel Points
    {
        get
        {
            return Labels["Points"];
        }
    }

    /// <summary>
    /// Gets the TaskLimiterTitle Label from Dictionary "TaskLimiterTitle" key.
    /// </summary>  
    /// <value>The TaskLimiterTitle Label.</value>
    public UILabel TaskLimiterTitle
    {
        get
        {
            return Labels["TaskLimiterTitle"];
        }
    }

    /// <summary>
    /// Gets the TaskObjectiveDescription Label from Dictionary "TaskObjectiveDescription" key.
    /// </summary>  
    /// <value>The TaskObjectiveDescription Label.</value>
    public UILabel TaskObjectiveDescription
    {
        get
        {
            return Labels["TaskObjectiveDescription"];
        }
    }

    /// <summary>
    /// Gets the TargetPoints Label from Dictionary "TargetPoints" key.
    /// </summary>  
    /// <value>The TargetPoints Label.</value>
    public UILabel TargetPoints
    {
        get
        {
            return Labels["TargetPoints"];
        }
    }

    /// <summary>
    /// Gets the TaskObjectiveIcon Sprite from Dictionary "TaskObjectiveIcon" key.
    /// </summary>  
    /// <value>The TaskObjectiveIcon Sprite.</value>
    public UISprite TaskObjectiveIcon
    {
        get
        {
            return Sprites["TaskObjectiveIcon"];
        }
    }


    /// <summary>
    /// Gets the StarsBarFg Sprite from Dictionary "StarsBarFg" key.
    /// </summary>  
    /// <value>The StarsBarFg Sprite.</value>
    public UISprite StarBarFg
    {
        get
        {
            return Sprites["StarsBarFg"];
        }
    }

    /// <summary>
    /// Gets the GameScreenBg Sprite from Dictionary "GameScreenBg" key.
    /// </summary>  
    /// <value>The GameScreenBg Sprite.</value>
    public UISprite GameScreenBg
    {
        get
        {
            return Sprites["GameScreenBg"];
        }
    }

    /// <summary>
    /// Gets the GameScreenLightBg Sprite from Dictionary "GameScreenLightBg" key.
    /// </summary>  
    /// <value>The GameScreenLightBg Sprite.</value>
    public UISprite GameScreenLightBg
    {
        get
        {
            return Sprites["GameScreenLightBg"];
        }
    }

    /// <summary>
    /// Gets the UsePowerupPanel GameObject.
    /// </summary>
    /// <value>The UsePowerupPanel GameObject.</value>
    public GameObject UsePowerupPanel
    {
        get
        {
            return _usePowerupPanel;
        }
    }

    /// <summary>
    /// Gets the UsePowerupIcon Sprite from Dictionary "UsePowerupIcon" key.
    /// </summary>  
    /// <value>The UsePowerupIcon Sprite.</value>
    public UISprite UsePowerupIcon
    {
        get
        {
            return Sprites["UsePowerupIcon"];
        }
    }

    /// <summary>
    /// Gets the inventory scrollview.
    /// </summary>
    /// <value>The InventoryScrollView.</value>
    public UIScrollView InventoryScrollView
    {
        get
        {
            return Scrollviews["InventoryScrollView"];
        }
    }

    #region Methods for PointsLabel
    
    /// <summary>
    /// Sets the Level Old Points Value.
    /// </summary>
    /// <value>The Old point.</value>
    public int SetOldPoints
    {
        set
        {
            oldPoints = value;
        }
    }

    /// <summary>
    /// Sets the Level New Points Value.
    /// </summary>
    /// <value>The New point.</value>
    public int SetNewPoints
    {
        set
        {
            // The value shown so far stays the start of the animation, so a new target resumes
            // from the current tally.
            newPoints = value;
        }
    }

    /// <summary>
    /// Updates the Points label, moving the shown points towards the new points value.
    /// </summary>
    void UpdatePointsLabel()
    {
        if (oldPoints < newPoints)
        {
            // Eases toward the target: from 0 toward 1000 the first step adds 1 + 150 = 151, then
            // 1 + 0.15 * 849 ≈ 128.
            oldPoints += 1 + 0.15f * (newPoints - oldPoints);
        }
        else
        {
            // Also covers a target that dropped below the shown value, which snaps straight to it.
            oldPoints = newPoints;
        }

        // "n0" shows the float rounded with group separators, for example 12,345.
        Points.text = string.Format("{0:n0}", oldPoints);
    }
    #endregion

    #region Methods for StarBar
    /// <summary>
    /// Updates the star bar, depending on points fetched.
    /// </summary>
    void UpdateStarBar()
    {
        // GetPointsToClear must hold at least three ascending thresholds, for one, two and three
        // stars.
        if (oldPoints >= ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[2])
        {
            if (!HasDoneThreeStarReward)
            {
                PromptManagerMono.Instance.CreatePromptFromPath("Prefabs/Prompts/ColorMaster", PromptManagerMono.PromptType.ColorMaster);
                StarBarFg.animation.Play();

                HasDoneThreeStarReward = true;
            }

            // Three or more stars keeps the bar full no matter how far past the last threshold the
            // points go.
            StarBarFg.fillAmount = 1f;
        }
        else if (oldPoints >= ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[1])
        {
            if (!HasDoneTwoStarReward)
            {
                PromptManagerMono.Instance.CreatePromptFromPath("Prefabs/Prompts/Infinitone", PromptManagerMono.PromptType.Infinitone);
                StarBarFg.animation.Play();

                HasDoneTwoStarReward = true;
            }

            float twoStarsFill = 2f / 3f;

            float twoStarsPoints = ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[1];
            float pointsFromTwoToThreeStars = ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[2] - ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[1];
            float pointsPastTwoStars = oldPoints - twoStarsPoints;

            // Each star fills a third of the bar; with thresholds 1000/2000/3000 and 2500 points
            // this is 2/3 + 500/1000/3 ≈ 0.83.
            StarBarFg.fillAmount = twoStarsFill + (pointsPastTwoStars / pointsFromTwoToThreeStars / 3f);
        }
        else if (oldPoints >= ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[0])
        {
            if (!HasDoneOneStarReward)
            {
                PromptManagerMono.Instance.CreatePromptFromPath("Prefabs/Prompts/Chromaticool", PromptManagerMono.PromptType.Chromaticool);
                StarBarFg.animation.Play();

                HasDoneOneStarReward = true;
            }

            float oneStarFill = 1f / 3f;
            float oneStarPoints = ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[0];
            float pointsFromOneToTwoStars = ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[1] - ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[0];
            float pointsPastOneStar = oldPoints - oneStarPoints;
            
            // With thresholds 1000 and 2000 and 1500 points this gives 1/3 + 500/1000/3 = 0.5.
            StarBarFg.fillAmount = oneStarFill + (pointsPastOneStar / pointsFromOneToTwoStars / 3f);
        }
        else if (oldPoints < ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[0])
        {
            // Below the first threshold the bar runs from 0 to 1/3, for example 500 of 1000 gives
            // 0.167.
            StarBarFg.fillAmount = oldPoints / ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[0] / 3f;
        }
    }
    #endregion
    
    /// <summary>
    /// Draws the grid line bg segment for the current tile.
    /// Based on tile-layout array algorithm, picks the grid line sprite
    /// from which adjacent positions on layout are "x"/"G" or outside the layout.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="x">The x coordinate in tile layout array.</param>
    /// <param name="y">The y coordinate in tile layout array.</param>
    public void DrawGridLineBgSegment(Vector3 pos, int x, int y)
    {
        // Four digits in the order up, right, bottom, left; "1" means that neighbour is "x", "G"
        // or off the layout, for example "1010".
        string gridLineSuffix = string.Empty;

        //Up
        if (y + 1 < Tile.MaxCount.y)
        {
            if (Tile.TileLayoutArray[x, y + 1] == "x" || Tile.TileLayoutArray[x, y + 1] == "G")
                gridLineSuffix += "1";
            else
                gridLineSuffix += "0";
        }
        else
            gridLineSuffix += "1";

        //Right
        if (x + 1 < Tile.MaxCount.x)
        {
            if(Tile.TileLayoutArray[x + 1, y] == "x" || Tile.TileLayoutArray[x + 1, y] == "G")
                gridLineSuffix += "1";
            else
                gridLineSuffix += "0";
        }
        else
            gridLineSuffix += "1";

        //Bottom
        if (y - 1 >= 0)
        {
            if(Tile.TileLayoutArray[x, y - 1] == "x" || Tile.TileLayoutArray[x, y - 1] == "G")
                gridLineSuffix += "1";
            else
                gridLineSuffix += "0";
        }
        else
            gridLineSuffix += "1";

        //Left
        if (x - 1 >= 0)
        {
            if(Tile.TileLayoutArray[x - 1, y] == "x" || Tile.TileLayoutArray[x - 1, y] == "G")
                gridLineSuffix += "1";
            else
                gridLineSuffix += "0";
        }
        else
            gridLineSuffix += "1";
        
        // The prefab must carry a UISprite, and the atlas needs a sprite for each of the 16
        // suffixes this can build.
        GameObject gridLineGo = Object.Instantiate(Resources.Load("Prefabs/Level/GameBgGridLine")) as GameObject;
        UISprite gridLineSprite = gridLineGo.GetComponent<UISprite>();

        
        // Negative depth draws the grid line behind the tiles of the level object.
        gridLineSprite.depth = -4;
        gridLineSprite.spriteName = "GameBgGridLine" + gridLineSuffix;
        gridLineSprite.width = 85;
        gridLineSprite.height = 85;
        // The parent is set before the local scale and position so those apply in the level
        // object's space.
        gridLineGo.transform.parent = ManagerMono.Instance.currentLevelObject.transform;
        gridLineGo.transform.localScale = Vector3.one;
        gridLineGo.transform.localPosition = pos;
    }
    
    #region Game Screen Initial State

    /// <summary>
    /// Sets the game screen data for this match.
    /// Countdown sounds and star rewards are reset, GameScreen Bg
    /// set to the current world bg color.
    /// If Timed Mode, the moves label is set to the time left.
    /// </summary>
    public void SetGameScreenData()
    {
        // Setting the bg color
        var color = GuiLevelScreen.GetWorldBackgroundColor(ManagerMono.Instance.CurrentWorld);

        GameScreenBg.color = color;
        GameScreenLightBg.color = color;

        // The countdown flags and star rewards are cleared so each plays once per match, including
        // retries.
        for (int i = 0; i < HasPlayedCountdownSounds.Length; i++ )
            HasPlayedCountdownSounds[i] = false;

        HasDoneOneStarReward = HasDoneTwoStarReward = HasDoneThreeStarReward = false;

        // The moves label colour is put back to black at the start of every match.
        Moves.color = Color.black;

        // Setting Text for Moves Limiter or Timed Mode.
        if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Moves)
        {
            Moves.text = ManagerMono.Instance.currentLevelData.GetTask().GetMovesAllowed().ToString();
            TaskLimiterTitle.text = "moves left";
        }
        else if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Timed)
        {
            // In timed mode the label starts at the whole seconds left, rounded down.
            Moves.text = Mathf.FloorToInt(Player.TimeLeft).ToString();
            TaskLimiterTitle.text = "time left";
        }

        TaskObjectiveDescription.fontSize = 28;
        // The displayed target is always the one-star threshold, whatever the task type.
        TargetPoints.text = "target: " + string.Format("{0:n0}", ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[0]);

        // Setting Text for (specific) Color Merge Mode.
        if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.Points)
        {
            TaskObjectiveIcon.spriteName = "PointsIcon";
            TaskObjectiveDescription.text = "Make " + string.Format("{0:n0}", ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[0])
                + " points";
        }
        else if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.KillEnemies)
        {
            TaskObjectiveIcon.spriteName = "EnemiesIcon";
            TaskObjectiveDescription.text = "Remove all enemies";
        }
        else if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.BreakFrost)
        {
            TaskObjectiveIcon.spriteName = "LiberateIcon";
            TaskObjectiveDescription.text = "Liberate all the Colors";
        }
        else if(ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.Merges)
        {
            // The colour index is kept on Player so UpdateObjectiveInfo reads the same colour
            // later.
            Player.CurrentColorToMerge = ManagerMono.Instance.currentLevelData.GetTask().GetNumberOfColorToMerge();
            string colorName = GetColorToMergeName(Player.CurrentColorToMerge);

            TaskObjectiveDescription.text = "Merge " + ManagerMono.Instance.currentLevelData.GetTask().GetMergesToClear() + " " + colorName;
            TaskObjectiveIcon.spriteName = "MergesIcon";
        }
    }

    /// <summary>
    /// Maps a colour index 0-4 to a plural name for the objective text; any other value gives an
    /// empty string.
    /// </summary>
    public static string GetColorToMergeName(int colorToMerge)
    {
        switch (colorToMerge)
        {
            case 0:
                return "reds";

            case 1:
                return "yellows";

            case 2:
                return "greens";

            case 3:
                return "blues";

            case 4:
                return "purples";

            default:
                return string.Empty;
        }
    }

    public void UpdateObjectiveInfo()
    {
        if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.Points)
        {
            // Counts from the one-star threshold; once reached or passed, the objective reads
            // complete.
            int pointsLeft = ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[0] - Player.Points;
            if (pointsLeft > 0)
            {
                TaskObjectiveDescription.fontSize = 28;
                TaskObjectiveDescription.text = pointsLeft.ToString("N0") + " points left";
            }
            else
            {
                // The smaller font lets the two-line "Objective Complete" text fit.
                TaskObjectiveDescription.fontSize = 22;
                TaskObjectiveDescription.text = "Objective\nComplete";
            }
        }
        else if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.Merges)
        {
            string colorName = GetColorToMergeName(Player.CurrentColorToMerge);

            int mergesLeft = ManagerMono.Instance.GetMergesLeftToCompleteLevel();
            if (mergesLeft > 0)
            {
                TaskObjectiveDescription.fontSize = 28;
                TaskObjectiveDescription.text = "Merge " + mergesLeft + " " + colorName;
            }
            else
            {
                TaskObjectiveDescription.fontSize = 22;
                TaskObjectiveDescription.text = "Objective\nComplete";
            }
        }
        else if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.BreakFrost)
        {
            bool isFrostCleared = true;
            // Rows below ExtraTilesAboveCount are skipped; the break leaves only the inner loop,
            // which is enough to set the flag.
            for (int x = 0; x < Tile.MaxCount.x; x++)
                for (int y = ManagerMono.ExtraTilesAboveCount; y < Tile.MaxCount.y; y++)
                {
                    if (ManagerMono.Tiles[x, y] != null && ManagerMono.Tiles[x, y].GetEffectStatus() == TileEffectStatus.Frosted)
                    {
                        isFrostCleared = false;
                        break;
                    }
                }

            if (isFrostCleared)
            {
                TaskObjectiveDescription.fontSize = 22;
                TaskObjectiveDescription.text = "Objective\nComplete";
            }
        }
        else if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.KillEnemies)
        {
            bool areEnemiesCleared = true;
            // Same scan as for frost: a single enemy found on the visible rows keeps the objective
            // open.
            for (int x = 0; x < Tile.MaxCount.x; x++)
                for (int y = ManagerMono.ExtraTilesAboveCount; y < Tile.MaxCount.y; y++)
                {
                    if (ManagerMono.Tiles[x, y] != null && ManagerMono.IsTileAnEnemy(ManagerMono.Tiles[x, y]))
                    {
                        areEnemiesCleared = false;
                        break;
                    }
                }

            if (areEnemiesCleared)
            {
                TaskObjectiveDescription.fontSize = 22;
                TaskObjectiveDescription.text = "Objective\nComplete";
            }
        }
    }

    #endregion
    
    /// <summary>
    /// The points label eases first, so the star bar reads the value updated on this step.
    /// </summary>
    public override void FixedUpdate()
    {
        UpdatePointsLabel();
        UpdateStarBar();
    }
}
