/*
 * Runs the level-complete screen: FadeIn plays the success sound, waits a second, shows the panel,
 * fills in score and next-button data, fades the panel in and then animates up to three stars with
 * sounds and particles. After every 25th level it swaps the Next button for a Next World button
 * whose state records whether the next world has enough stars to open, is still short of them, is
 * already open or does not exist. It also bounces a coins-earned badge and hides the
 * share-for-coins group once both share flags are saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiEndLevelSuccessScreen : GuiScreen
{
    /// <summary>
    /// Written only by SetEndLevelSuccessData; it keeps its last value on levels that show the
    /// plain Next button.
    /// </summary>
    public enum NextWorldButtonState
    {
        Normal,
        UnlockedNewLevel,
        ShowPanel,
        ShowFinished
    }

    /// <summary>
    /// Set to the value passed to the star animation when it starts.
    /// </summary>
    public int StarsEarned = 0;
    public NextWorldButtonState nextWorldButtonState = NextWorldButtonState.Normal;

    private bool isConnectMenuShowing ;
    UIPanel _mainPanel;
    GameObject _nextButtonGroup;
    GameObject _nextWorldButtonGroup;
    UIButton nextWorldButtonBg;
    UILabel nextWorldLabel;

    UITexture sprite_coinsEarned;
    UILabel label_coinsEarned;

    GameObject group_shareForCoins;


    public GuiEndLevelSuccessScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        _mainPanel = go.GetComponent<UIPanel>();
        // Objects are found by fixed child names and paths under the screen's root.
        _nextButtonGroup = go.transform.Find("NextButtonGroup").gameObject;
        _nextWorldButtonGroup = go.transform.Find("NextWorldButtonGroup").gameObject;
        nextWorldButtonBg = _nextWorldButtonGroup.transform.FindChild("NextWorldButton").GetComponent<UIButton>();
        nextWorldLabel = _nextWorldButtonGroup.transform.FindChild("NextWorldButtonLabel").GetComponent<UILabel>();

        sprite_coinsEarned = go.transform.FindChild("Sprite_CoinsEarned").GetComponent<UITexture>();
        label_coinsEarned = go.transform.FindChild("Sprite_CoinsEarned/Label_CoinFlash").GetComponent<UILabel>();

        group_shareForCoins = go.transform.FindChild("Sprite_PostForCoins").gameObject;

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

    void ShowPostForCoins()
    {        
        // Only hides the group; nothing here turns it back on, and if either key is missing its
        // active state is left as it was.
        if (PlayerPrefs.HasKey("HasSharedToFacebook") && PlayerPrefs.HasKey("HasSharedToTwitter"))
        {
            group_shareForCoins.SetActive(false);
        }
    }

    public override void Show()
    {
        // Raises the panel above others before showing; the share group and background colour are
        // refreshed on every show.
        _mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;
        base.Show();
        ShowPostForCoins();

        SetBackground();
    }

    #region Public methods

    public void FadeIn(int starsEarned)
    {
        ManagerMono.Instance.StartCoroutine(FadeInCo(starsEarned));
    }

    #endregion

    #region Private methods

    IEnumerator FadeInCo(int starsEarned)
    {        
        AudioManagerMono.Instance.PlayAudioFromPath("Sounds/LevelComplete", 1);

        yield return new WaitForSeconds(1);
        // SetEndLevelSuccessData follows Show so its alpha reset to 0 comes last and the fade
        // starts from transparent.
        Show();
        SetEndLevelSuccessData();

        yield return new WaitForFixedUpdate();

        // Sixteen steps of 0.0625 reach alpha 1.0; stars animate only after the fade finishes.
        for (int i = 0; i < 16; i++)
        {
            yield return new WaitForFixedUpdate();
            _mainPanel.alpha += 0.0625f;
        }

        // Start stars earned animation.
        ManagerMono.Instance.StartCoroutine(AnimateEndLevelStarsEarnedCo(starsEarned));
    }

    IEnumerator AnimateEndLevelStarsEarnedCo(int starsEarned)
    {        
        StarsEarned = starsEarned;

        // Stars go in order and stop once i reaches starsEarned; e.g. 2 stars grow the shared bar
        // by 2 × 12 × 1/36 = 2/3 and fill the first two star sprites with 6 × 1/6 each. Zero stars
        // animates nothing; values above 3 act as 3.
        for (int i = 0; i < 3; i++)
        {
            if (starsEarned > i)
            {
                for (int j = 0; j < 12; j++)
                {
                    StarsEarnedFg.fillAmount += 1f / 36;
                    yield return new WaitForFixedUpdate();
                }
                if (i == 0)
                {
                    // Each star has its own sound, particle colour and x position (-125, 0, 125)
                    // on the same row.
                    AudioManagerMono.Instance.PlayAudioFromPath("Sounds/Chromaticool", 1);
                    PoolManagerMono.Instance.SpawnBreakTileParticles("Sources/NewSources/RedStar", new Vector3(-125, 360, 0), default(Vector2), true);
                    for (int j = 0; j < 6; j++)
                    {
                        StarsEarned1Fg.fillAmount += 1f / 6;
                        yield return new WaitForFixedUpdate();
                    }
                }                    
                else if (i == 1)
                {
                    AudioManagerMono.Instance.PlayAudioFromPath("Sounds/Infinitone", 1);
                    PoolManagerMono.Instance.SpawnBreakTileParticles("Sources/NewSources/BlueStar", new Vector3(0, 360, 0), default(Vector2), true);
                    for (int j = 0; j < 6; j++)
                    {
                        StarsEarned2Fg.fillAmount += 1f / 6;
                        yield return new WaitForFixedUpdate();
                    }
                }                    
                else if (i == 2)
                {
                    AudioManagerMono.Instance.PlayAudioFromPath("Sounds/ColorMaster", 1);
                    PoolManagerMono.Instance.SpawnBreakTileParticles("Sources/NewSources/YellowStar", new Vector3(125, 360, 0), default(Vector2), true);
                    for (int j = 0; j < 6; j++)
                    {
                        StarsEarned3Fg.fillAmount += 1f / 6;
                        yield return new WaitForFixedUpdate();
                    }
                }                
            }
        }
    }

    void SetEndLevelSuccessData()
    {
        // Everything the animations add to is reset here, since Show itself does not clear the
        // fills.
        _mainPanel.alpha = 0;
        StarsEarnedFg.fillAmount = 0;
        StarsEarned1Fg.fillAmount = 0;
        StarsEarned2Fg.fillAmount = 0;
        StarsEarned3Fg.fillAmount = 0;

        // All four listed task types show the score the same way; e.g. 12345 formats as 12,345
        // under a comma-grouping culture.
        switch (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType())
        {
            case Task.TaskType.Points:
            case Task.TaskType.KillEnemies:
            case Task.TaskType.BreakFrost:
            case Task.TaskType.Merges:
                Score.text = Player.Points.ToString("0,0");
                break;
        }        

        SetNextWorldButtonColor();

        // Default label text, kept on mid-world levels whose branch hides this group anyway.
        nextWorldLabel.text = "NEXT\nWORLD";

        int currentWorld = ManagerMono.Instance.CurrentWorld;
        int nextWorld = currentWorld + 1;
        

        // True only for every 25th level; e.g. CurrentLevel 24 gives 25 % 25 == 0 and shows the
        // Next World button instead of Next.
        if ((ManagerMono.Instance.CurrentLevel+1) % 25 == 0)
        {
            // If next world is an available world.
            if (nextWorld < ManagerMono.CurrentAvailableWorlds)
            { 
                // If next world is not unlocked.
                if (Player.AllSavedWorldData[nextWorld].IsUnlocked == 0)
                {
                    // If has 50 or more stars.
                    if (Player.AllSavedWorldData[currentWorld].StarsEarned >= 50)
                    {                    
                        // Fifty or more stars in this world with the next world still locked:
                        // UnlockedNewLevel is recorded, and nothing is unlocked here.
                        _nextButtonGroup.SetActive(false);
                        _nextWorldButtonGroup.SetActive(true);
                        nextWorldLabel.fontSize = 39;
                        nextWorldLabel.text = "NEXT\nWORLD";
                        nextWorldButtonState = NextWorldButtonState.UnlockedNewLevel;
                    }
                    else
                    {
                        // Next world locked and under 50 stars: ShowPanel is recorded.
                        _nextButtonGroup.SetActive(false);
                        _nextWorldButtonGroup.SetActive(true);
                        nextWorldLabel.fontSize = 39;
                        nextWorldLabel.text = "NEXT\nWORLD";
                        nextWorldButtonState = NextWorldButtonState.ShowPanel;
                    }
                }
                else
                {
                    // Next world already unlocked: the button keeps the Normal state.
                    _nextButtonGroup.SetActive(false);
                    _nextWorldButtonGroup.SetActive(true);
                    nextWorldLabel.fontSize = 39;
                    nextWorldLabel.text = "NEXT\nWORLD";
                    nextWorldButtonState = NextWorldButtonState.Normal;
                }
            }
            // Next world is unavailable.
            else
            {
                // No further available world: a smaller font fits the two-line finished text and
                // ShowFinished is recorded.
                _nextButtonGroup.SetActive(false);
                _nextWorldButtonGroup.SetActive(true);
                nextWorldLabel.fontSize = 31;
                nextWorldLabel.text = "FINISHED!\n(for now...)";
                nextWorldButtonState = NextWorldButtonState.ShowFinished;
            }
        }
        else
        {
            // Mid-world, reaching 50 stars unlocks the next available world at once and announces
            // it with the new-world panel; the index check comes first so AllSavedWorldData is
            // only read in range.
            if (nextWorld < ManagerMono.CurrentAvailableWorlds && Player.AllSavedWorldData[nextWorld].IsUnlocked == 0 && Player.AllSavedWorldData[currentWorld].StarsEarned >= 50)
            {
                ManagerMono.Instance.UnlockWorldButDoNothing(nextWorld);
                ScreenManager.Instance.NewWorldUnlockedScreen.ShowPanel(nextWorld);
            }

            // Mid-world levels always show the plain Next button.
            _nextButtonGroup.SetActive(true);
            _nextWorldButtonGroup.SetActive(false);
        }
    }    

    void SetNextWorldButtonColor()
    {
        // Uses the next world's colour, or the current one when this is the last world, so the
        // index stays below NumberOfWorlds.
        if (ManagerMono.Instance.CurrentWorld + 1 < ManagerMono.NumberOfWorlds)
        {
            nextWorldButtonBg.defaultColor = GuiLevelScreen.GetWorldBackgroundColor(ManagerMono.Instance.CurrentWorld + 1);
        }
        else
        {
            nextWorldButtonBg.defaultColor = GuiLevelScreen.GetWorldBackgroundColor(ManagerMono.Instance.CurrentWorld);
        }
    }

    public void ShowCoinsEarned(int amount)
    {
        // Starts the badge at scale 0 and alpha 0 so the bounce grows it from nothing.
        label_coinsEarned.text = string.Format("+{0}", amount);

        sprite_coinsEarned.gameObject.transform.localScale = new Vector3(0f,0f,0f);
        sprite_coinsEarned.alpha = 0f;
        ManagerMono.Instance.StartCoroutine(CoinsEarnedBounceCo());
    }

    public void HideCoinsEarned()
    {
        // Deactivates the badge at once; it does not stop a running bounce coroutine.
        sprite_coinsEarned.gameObject.SetActive(false);
    }

    IEnumerator CoinsEarnedBounceCo()
    {
        sprite_coinsEarned.gameObject.SetActive(true);

        // Ten steps grow scale to 1.2 and alpha to 1.0, four steps settle scale to 1.0, then after
        // 0.8 s ten steps fade alpha to 0 while shrinking to 0.5 before deactivating.
        for (int i = 0; i < 10; i++)
        {
            sprite_coinsEarned.alpha += 0.1f;
            sprite_coinsEarned.gameObject.transform.localScale += new Vector3(0.12f, 0.12f, 0f);
            yield return new WaitForFixedUpdate();
        }

        AudioManagerMono.Instance.PlayExtraMovesSound();

        for (int i = 0; i < 4; i++)
        {            
            sprite_coinsEarned.gameObject.transform.localScale -= new Vector3(0.05f, 0.05f, 0f);
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < 10; i++)
        {
            sprite_coinsEarned.alpha -= 0.1f;
            sprite_coinsEarned.gameObject.transform.localScale -= new Vector3(0.05f, 0.05f, 0f);
            yield return new WaitForFixedUpdate();
        }

        sprite_coinsEarned.gameObject.SetActive(false);
    }

    void SetBackground()
    {
        // Tints the foreground with the current world's colour from GuiLevelScreen.
        EndLevelScreenFg.color = GuiLevelScreen.GetWorldBackgroundColor(ManagerMono.Instance.CurrentWorld);
    }

    #endregion

    #region Public var

    /// <summary>
    /// Each property looks up the base dictionaries by a fixed key on every access.
    /// </summary>
    public UISprite EndLevelScreenFg
    {
        get
        {
            return Sprites["EndLevelScreenFg"];
        }
    }

    /// <summary>
    /// Shared bar that grows by a third per earned star.
    /// </summary>
    public UISprite StarsEarnedFg
    {
        get
        {
            return Sprites["StarsEarnedFg"];
        }
    }

    public UISprite StarsEarned1Fg
    {
        get
        {
            return Sprites["StarsEarned1Fg"];
        }
    }

    public void PlayStarsEarned1Animation()
    {
        // Plays the animation component attached to the star sprite, apart from the fill stepping
        // in AnimateEndLevelStarsEarnedCo.
        StarsEarned1Fg.animation.Play();
    }

    public void PlayStarsEarned2Animation()
    {
        StarsEarned2Fg.animation.Play();
    }

    public void PlayStarsEarned3Animation()
    {
        StarsEarned3Fg.animation.Play();
    }

    public UISprite StarsEarned2Fg
    {
        get
        {
            return Sprites["StarsEarned2Fg"];
        }
    }

    public UISprite StarsEarned3Fg
    {
        get
        {
            return Sprites["StarsEarned3Fg"];
        }
    }

    public UILabel Score
    {
        get
        {
            return Labels["ScoreLabel"];
        }
    }

    public UIButton TwitterButton
    {
        get
        {
            return Buttons["TwitterButton"];
        }
    }

    public UIButton FacebookButton
    {
        get
        {
            return Buttons["FacebookButton"];
        }
    }
    #endregion
}
