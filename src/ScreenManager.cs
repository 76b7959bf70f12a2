/*
 * Keeps one scene-wide registry of the game's GUI screens and tracks which of them are open. At
 * load time RegisterScreen builds each screen object from a scene root found by name, handing it
 * dictionaries of that root's buttons, sprites and labels keyed by child name. Show and Hide open
 * and close screens, either at once or after a delay through a coroutine that calls the same
 * method again. Both keep _activeScreens ordered with the most recently shown screen last. Screens
 * in that list receive Update and FixedUpdate from this component, and a counter of running timers
 * decides when buttons may be clicked.
 */
#region

using UnityEngine;
using System.Collections.Generic;

#endregion
// ReSharper disable InconsistentNaming

public class ScreenManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can use it from their Start but not reliably from their
    /// own Awake.
    /// </summary>
    public static ScreenManager Instance;

    public GuiSplashScreen SplashScreen;
    public GuiTitleScreen TitleScreen;
    public GuiWorldScreen WorldScreen;
    public GuiLevelScreen LevelScreen;
    public GuiObjectivesScreen ObjectivesScreen;
    public GuiGameScreen GameScreen;
    public GuiEndLevelSuccessScreen EndLevelSuccessScreen;
    public GuiEndLevelFailedScreen EndLevelFailedScreen;
    public GuiMoreLivesScreen MoreLivesScreen;
    public GuiNewWorldUnlockedScreen NewWorldUnlockedScreen;
    public GuiRateScreen RateScreen;
    public GuiStoreScreen StoreScreen;
    public GuiTutorialScreen TutorialScreen;
    public GuiTransitionScreen TransitionScreen;
    public GuiSettingsScreen SettingsScreen;
    public GuiAchievementsScreen AchievementsScreen;
    public GuiCreditsScreen CreditsScreen;
    public GuiExtraMovesScreen ExtraMovesScreen;
    public GuiUnlockWorldScreen UnlockWorldScreen;
    public GuiPostTwitterScreen PostTwitterScreen;

    /// <summary>
    /// The top screen: set by Show and ShowMoreLives, and reset to the last entry of _activeScreens
    /// after a Hide. When that list becomes empty it keeps its previous value.
    /// </summary>
    public GuiScreen currentActiveScreen { get; private set; }

    private int currentHighestPanelDepth = 100;

    /// <summary>
    /// Reading this property has a side effect: it raises the counter before returning it. The
    /// first read returns 101, the next 102, and no two reads return the same depth, so read it
    /// once per panel and keep the value.
    /// </summary>
    public int CurrentHighestPanelDepth
    {
        get { return currentHighestPanelDepth += 1; }
    }

    /// <summary>
    /// Screens shown through Show or ShowMoreLives, in the order they were last shown. The last
    /// entry is the one SetCurrentActiveScreen picks, and Update and FixedUpdate walk the list
    /// front to back.
    /// </summary>
    private List<GuiScreen> _activeScreens = new List<GuiScreen>();
    private bool _canClickButtons = true;
    /// <summary>
    /// Number of DisableButtonsForCo coroutines still waiting; buttons are re-enabled only when it
    /// falls back to zero.
    /// </summary>
    private int _buttonDisablesRunning;

    public bool CanClickButtons
    {
        get { return _canClickButtons; }
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Overlapping calls each start their own coroutine; buttons come back when the last one to
    /// finish ends.
    /// </summary>
    public void DisableButtonsFor(float delay)
    {
        StartCoroutine(DisableButtonsForCo(delay));
    }

    private System.Collections.IEnumerator DisableButtonsForCo(float delay)
    {
        // This part runs as soon as StartCoroutine is called, so buttons are blocked before
        // DisableButtonsFor returns.
        _canClickButtons = false;
        _buttonDisablesRunning++;
        yield return new WaitForSeconds(delay);
        // Example: DisableButtonsFor(1) and DisableButtonsFor(3) at the same moment raise the
        // count to 2. After one second it drops to 1 and buttons stay off; after three seconds it
        // reaches 0 and they come back.
        if (--_buttonDisablesRunning == 0)
        {
            _canClickButtons = true;
        }
    }

    #region To show

    /// <summary>
    /// A delay of zero or less, including the default -1, shows the screen at once. A positive
    /// delay defers the whole call, list bookkeeping included, to ShowDelayCo.
    /// </summary>
    public void Show(GuiScreen screen, float delay = -1)
    {
        if (delay > 0)
        {
            StartCoroutine(ShowDelayCo(screen, delay));
        }
        else
        {
            screen.Show();
            currentActiveScreen = screen;
            // Removing before adding keeps one entry per screen and puts a re-shown screen last.
            // It then becomes the screen Hide falls back to and the last one to receive Update.
            if (_activeScreens.Contains(screen))
            {
                _activeScreens.Remove(screen);
            }
            _activeScreens.Add(screen);
        }
    }

    /// <summary>
    /// With a delay, the same call runs once the delay is over, callback included.
    /// </summary>
    public void ShowMoreLives(System.Action callback, float delay = -1)
    {
        if (delay > 0)
        {
            StartCoroutine(ShowMoreLivesDelayCo(callback, delay));
        }
        else
        {
            MoreLivesScreen.ShowPanel(callback);
            currentActiveScreen = MoreLivesScreen;
            // As in Show, a re-shown screen moves to the top of the list instead of being listed
            // twice.
            _activeScreens.Remove(MoreLivesScreen);
            _activeScreens.Add(MoreLivesScreen);
        }
    }

    private System.Collections.IEnumerator ShowMoreLivesDelayCo(System.Action callback, float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowMoreLives(callback);
    }

    /// <summary>
    /// The body only runs when the iterator is advanced, so calling this without StartCoroutine
    /// does nothing. After the wait, Show is called with no delay and takes its immediate branch.
    /// </summary>
    public System.Collections.IEnumerator ShowDelayCo(GuiScreen screen, float delay)
    {
        yield return new WaitForSeconds(delay);
        Show(screen);
    }

    /// <summary>
    /// These overloads only toggle the GameObject's active flag. Unlike the GuiScreen overloads,
    /// they call no screen method and leave _activeScreens and currentActiveScreen alone.
    /// </summary>
    public void Show(GameObject go)
    {
        go.SetActive(true);
    }

    public void Show(UISprite sprite)
    {
        sprite.gameObject.SetActive(true);
    }

    public void Show(UIButton button)
    {
        button.gameObject.SetActive(true);
    }

    public void Show(UILabel label)
    {
        label.gameObject.SetActive(true);
    }

    #endregion

    #region To hide

    /// <summary>
    /// Same delay rule as Show: zero or less hides at once, a positive value waits in HideDelayCo.
    /// </summary>
    public void Hide(GuiScreen screen, float delay = -1)
    {
        if (delay > 0)
        {
            StartCoroutine(HideDelayCo(screen, delay));
        }
        else
        {
            screen.Hide();
            // List.Remove does nothing for a screen that is not listed, so hiding an unlisted
            // screen still calls its Hide and then recomputes the top.
            _activeScreens.Remove(screen);
            SetCurrentActiveScreen();
        }
    }

    /// <summary>
    /// With an empty list, currentActiveScreen keeps its old value, which can be the screen just
    /// hidden.
    /// </summary>
    private void SetCurrentActiveScreen()
    {
        if (_activeScreens.Count > 0)
        {
            currentActiveScreen = _activeScreens[_activeScreens.Count - 1];
        }
    }

    private System.Collections.IEnumerator HideDelayCo(GuiScreen screen, float delay)
    {
        yield return new WaitForSeconds(delay);
        Hide(screen);
    }

    public void Hide(GameObject go)
    {
        go.SetActive(false);
    }

    public void Hide(UISprite sprite)
    {
        sprite.gameObject.SetActive(false);
    }

    public void Hide(UIButton button)
    {
        button.gameObject.SetActive(false);
    }

    public void Hide(UILabel label)
    {
        label.gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Shows the splash screen directly without adding it to _activeScreens. It therefore gets no
    /// Update or FixedUpdate from this component and does not become currentActiveScreen.
    /// </summary>
    public void ShowSplashScreen()
    {
        SplashScreen.Show();
    }

    /// <summary>
    /// Each case string is also a scene root name, used both to find the root GameObject and to
    /// collect its components. An unknown name matches no case and is ignored, and registering a
    /// name again replaces the earlier screen object.
    /// </summary>
    public void RegisterScreen(string screenName)
    {
        switch (screenName)
        {
            case "GuiSplashScreen":
                SplashScreen = new GuiSplashScreen(GetScreenObjectFromScreen("GuiSplashScreen"), GetButtonsFromScreen("GuiSplashScreen"), GetSpritesFromScreen("GuiSplashScreen"), GetLabelsFromScreen("GuiSplashScreen"));
                break;
            case "GuiTransitionScreenPanel":
                TransitionScreen = new GuiTransitionScreen(GetScreenObjectFromScreen("GuiTransitionScreenPanel"), GetButtonsFromScreen("GuiTransitionScreenPanel"), GetSpritesFromScreen("GuiTransitionScreenPanel"), GetLabelsFromScreen("GuiTransitionScreenPanel"));
                break;
            case "GuiTitleScreen":
                TitleScreen = new GuiTitleScreen(GetScreenObjectFromScreen("GuiTitleScreen"), GetButtonsFromScreen("GuiTitleScreen"), GetSpritesFromScreen("GuiTitleScreen"), GetLabelsFromScreen("GuiTitleScreen"));
                break;
            case "GuiWorldScreen":
                WorldScreen = new GuiWorldScreen(GetScreenObjectFromScreen("GuiWorldScreen"), GetButtonsFromScreen("GuiWorldScreen"), GetSpritesFromScreen("GuiWorldScreen"), GetLabelsFromScreen("GuiWorldScreen"));
                break;
            case "GuiLevelScreen":
                LevelScreen = new GuiLevelScreen(GetScreenObjectFromScreen("GuiLevelScreen"), GetButtonsFromScreen("GuiLevelScreen"), GetSpritesFromScreen("GuiLevelScreen"), GetLabelsFromScreen("GuiLevelScreen"));
                break;
            case "GuiObjectivesScreen":
                ObjectivesScreen = new GuiObjectivesScreen(GetScreenObjectFromScreen("GuiObjectivesScreen"), GetButtonsFromScreen("GuiObjectivesScreen"), GetSpritesFromScreen("GuiObjectivesScreen"), GetLabelsFromScreen("GuiObjectivesScreen"));
                break;
            case "GuiGameScreen":
                // Only the game screen also receives a scroll view dictionary, as a fifth
                // constructor argument.
                GameScreen = new GuiGameScreen(GetScreenObjectFromScreen("GuiGameScreen"), GetButtonsFromScreen("GuiGameScreen"), GetSpritesFromScreen("GuiGameScreen"), GetLabelsFromScreen("GuiGameScreen"), GetScrollviewsFromScreen("GuiGameScreen"));
                break;
            case "GuiEndLevelSuccessScreen":
                EndLevelSuccessScreen = new GuiEndLevelSuccessScreen(GetScreenObjectFromScreen("GuiEndLevelSuccessScreen"), GetButtonsFromScreen("GuiEndLevelSuccessScreen"), GetSpritesFromScreen("GuiEndLevelSuccessScreen"), GetLabelsFromScreen("GuiEndLevelSuccessScreen"));
                break;
			case "GuiEndLevelFailedScreen":
                EndLevelFailedScreen = new GuiEndLevelFailedScreen(GetScreenObjectFromScreen("GuiEndLevelFailedScreen"), GetButtonsFromScreen("GuiEndLevelFailedScreen"), GetSpritesFromScreen("GuiEndLevelFailedScreen"), GetLabelsFromScreen("GuiEndLevelFailedScreen"));
                break;
            case "GuiMoreLivesScreen":
                MoreLivesScreen = new GuiMoreLivesScreen(GetScreenObjectFromScreen("GuiMoreLivesScreen"), GetButtonsFromScreen("GuiMoreLivesScreen"), GetSpritesFromScreen("GuiMoreLivesScreen"), GetLabelsFromScreen("GuiMoreLivesScreen"));
                break;
            case "GuiNewWorldUnlockedScreen":
                NewWorldUnlockedScreen = new GuiNewWorldUnlockedScreen(GetScreenObjectFromScreen("GuiNewWorldUnlockedScreen"), GetButtonsFromScreen("GuiNewWorldUnlockedScreen"), GetSpritesFromScreen("GuiNewWorldUnlockedScreen"), GetLabelsFromScreen("GuiNewWorldUnlockedScreen"));
                break;
            case "GuiRateScreen":
                RateScreen = new GuiRateScreen(GetScreenObjectFromScreen("GuiRateScreen"), GetButtonsFromScreen("GuiRateScreen"), GetSpritesFromScreen("GuiRateScreen"), GetLabelsFromScreen("GuiRateScreen"));
                break;
            case "GuiStoreScreen":
                StoreScreen = new GuiStoreScreen(GetScreenObjectFromScreen("GuiStoreScreen"), GetButtonsFromScreen("GuiStoreScreen"), GetSpritesFromScreen("GuiStoreScreen"), GetLabelsFromScreen("GuiStoreScreen"));
                break;
            case "GuiTutorialScreensPanel":
                TutorialScreen = new GuiTutorialScreen(GetScreenObjectFromScreen("GuiTutorialScreensPanel"), GetButtonsFromScreen("GuiTutorialScreensPanel"), GetSpritesFromScreen("GuiTutorialScreensPanel"), GetLabelsFromScreen("GuiTutorialScreensPanel"));
                break;
            case "GuiSettingsScreen":
                SettingsScreen = new GuiSettingsScreen(GetScreenObjectFromScreen("GuiSettingsScreen"), GetButtonsFromScreen("GuiSettingsScreen"), GetSpritesFromScreen("GuiSettingsScreen"), GetLabelsFromScreen("GuiSettingsScreen"));
                break;
            case "GuiAchievementsScreen":
                AchievementsScreen = new GuiAchievementsScreen(GetScreenObjectFromScreen("GuiAchievementsScreen"), GetButtonsFromScreen("GuiAchievementsScreen"), GetSpritesFromScreen("GuiAchievementsScreen"), GetLabelsFromScreen("GuiAchievementsScreen"));
                break;
            case "GuiCreditsScreen":
                CreditsScreen = new GuiCreditsScreen(GetScreenObjectFromScreen("GuiCreditsScreen"), GetButtonsFromScreen("GuiCreditsScreen"), GetSpritesFromScreen("GuiCreditsScreen"), GetLabelsFromScreen("GuiCreditsScreen"));
                break;
            case "GuiExtraMovesScreen":
                ExtraMovesScreen = new GuiExtraMovesScreen(GetScreenObjectFromScreen("GuiExtraMovesScreen"), GetButtonsFromScreen("GuiExtraMovesScreen"), GetSpritesFromScreen("GuiExtraMovesScreen"), GetLabelsFromScreen("GuiExtraMovesScreen"));
                break;
            case "GuiUnlockWorldScreen":
                UnlockWorldScreen = new GuiUnlockWorldScreen(GetScreenObjectFromScreen("GuiUnlockWorldScreen"), GetButtonsFromScreen("GuiUnlockWorldScreen"), GetSpritesFromScreen("GuiUnlockWorldScreen"), GetLabelsFromScreen("GuiUnlockWorldScreen"));
                break;
            case "GuiPostTwitterScreen":
                PostTwitterScreen = new GuiPostTwitterScreen(GetScreenObjectFromScreen("GuiPostTwitterScreen"), GetButtonsFromScreen("GuiPostTwitterScreen"), GetSpritesFromScreen("GuiPostTwitterScreen"), GetLabelsFromScreen("GuiPostTwitterScreen"));
                break;
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so each screen root must be active when its
    /// screen is registered.
    /// </summary>
    private GameObject GetScreenObjectFromScreen(string screenName)
    {
        return GameObject.Find(screenName);
    }

    /// <summary>
    /// Keys are the GameObject names of the components on the root and its children.
    /// GetComponentsInChildren without arguments skips inactive children, so anything under them is
    /// left out.
    /// </summary>
    private Dictionary<string, UIButton> GetButtonsFromScreen(string screenName)
    {
        Dictionary<string, UIButton> buttonDict = new Dictionary<string, UIButton>();

        // Each collector calls GameObject.Find again, so one registration looks up the same root
        // four or five times.
        UIButton[] buttons = GameObject.Find(screenName).GetComponentsInChildren<UIButton>();
        foreach (UIButton button in buttons)
        {
            // Dictionary.Add throws when two buttons share a name, so names must be unique under
            // one screen root. The sprite, label and scroll view collectors below follow the same
            // rule.
            buttonDict.Add(button.name, button);
        }

        return buttonDict;
    }

    private Dictionary<string, UISprite> GetSpritesFromScreen(string screenName)
    {
        Dictionary<string, UISprite> spriteDict = new Dictionary<string, UISprite>();

        UISprite[] sprites = GameObject.Find(screenName).GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            spriteDict.Add(sprite.name, sprite);
        }

        return spriteDict;
    }

    private Dictionary<string, UILabel> GetLabelsFromScreen(string screenName)
    {
        Dictionary<string, UILabel> labelDict = new Dictionary<string, UILabel>();

        UILabel[] labels = GameObject.Find(screenName).GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            labelDict.Add(label.name, label);
        }

        return labelDict;
    }

    private Dictionary<string, UIScrollView> GetScrollviewsFromScreen(string screenName)
    {
        Dictionary<string, UIScrollView> scrollViewDict = new Dictionary<string, UIScrollView>();

        UIScrollView[] scrolls = GameObject.Find(screenName).GetComponentsInChildren<UIScrollView>();
        foreach (UIScrollView scroll in scrolls)
        {
            scrollViewDict.Add(scroll.name, scroll);
        }

        return scrollViewDict;
    }

    /// <summary>
    /// Forwards Unity's per-frame Update to each screen in _activeScreens, oldest shown first.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < _activeScreens.Count; i++)
        {
            _activeScreens[i].Update();
        }
    }

    /// <summary>
    /// Same forwarding for the physics step, which can run zero or several times in one frame.
    /// </summary>
    private void FixedUpdate()
    {
        for (int i = 0; i < _activeScreens.Count; i++)
        {
            _activeScreens[i].FixedUpdate();
        }
    }
}
