/*
 * Presents the level-failed screen: FadeIn plays the failure sound, waits a second, shows the
 * screen and fades its panel in from transparent. Showing fills the task label with a random
 * encouragement plus what the player still lacked, chosen by the level's task type: points,
 * merges, frozen tiles or enemies, the last two counted from the board. Coroutines run on
 * ManagerMono's instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiEndLevelFailedScreen : GuiScreen
{
    private bool isConnectMenuShowing = false;
    UIPanel _mainPanel;

    string[] encouragingStrings = { "Whoa", "So close", "Almost there", "Nearly got it", "Definitely next time", "OMG", "Grrrr", "One more try" };


    public GuiEndLevelFailedScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        // The panel on the root object is the one whose alpha is faded.
        _mainPanel = go.GetComponent<UIPanel>();        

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
        base.Show();

        // Sets alpha to 0 as well as the texts, so the fade in FadeInCo starts from transparent.
        SetEndLevelFailedScreenData();
    }

    public UILabel Score
    {
        get
        {
            return Labels["ScoreLabel"];
        }
    }

    public UISprite EndLevelScreenFg
    {
        get
        {
            return Sprites["EndLevelScreenFg"];
        }
    }

    public UILabel TaskLabel
    {
        get
        {
            return Labels["TaskLabel"];
        }
    }

    #region Public methods

    public void FadeIn()
    {
        // Started on ManagerMono's instance, which hosts the coroutine.
        ManagerMono.Instance.StartCoroutine(FadeInCo());
    }

    #endregion

    #region Private methods

    IEnumerator FadeInCo()
    {
        AudioManagerMono.Instance.PlayAudioFromPath("Sounds/LevelFailed", 1);

        // Waits one second after the sound before the screen appears.
        yield return new WaitForSeconds(1);

        Show();

        yield return new WaitForFixedUpdate();

        // Sixteen steps of 0.0625 add exactly 1.0, taking alpha from 0 to fully opaque over
        // sixteen fixed updates.
        for (int i = 0; i < 16; i++)
        {
            yield return new WaitForFixedUpdate();
            _mainPanel.alpha += 0.0625f;
        }
    }

    private void SetEndLevelFailedScreenData()
    {
        _mainPanel.alpha = 0;

        // Uses only the first threshold from GetPointsToClear; e.g. 5000 needed with 4200 scored
        // leaves 800, and zero or less means the points goal was met.
        var pointsLeftForCompletion = ManagerMono.Instance.currentLevelData.GetTask().GetPointsToClear()[0] - Player.Points;

        // The task type chooses which leftovers are reported; a case that writes nothing leaves
        // the label's previous text.
        switch (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType())
        {
            case Task.TaskType.Points:
                // When the points goal was met the label is not written and keeps whatever text it
                // had.
                if (pointsLeftForCompletion > 0)
                {
                    // Random.Range with ints excludes its upper bound, so any of the eight strings
                    // can be picked; {1:n0} adds group separators, e.g. 12500 becomes 12,500.
                    TaskLabel.text = string.Format("{0}! Only needed {1:n0} more points!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], pointsLeftForCompletion);
                }
                break;
            case Task.TaskType.Merges:
                string mergeColor = GuiGameScreen.GetColorToMergeName(Player.CurrentColorToMerge);
                // When both merges and points are done, none of the branches below writes the
                // label.
                int mergesLeft = ManagerMono.Instance.GetMergesLeftToCompleteLevel();

                if (mergesLeft > 0 && pointsLeftForCompletion > 0)
                    TaskLabel.text = string.Format("{0}! Only needed to fuse {1} more {2} and get {3:n0} more points!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], mergesLeft, mergeColor, pointsLeftForCompletion);
                else if (mergesLeft > 0 && pointsLeftForCompletion <= 0)
                    TaskLabel.text = string.Format("{0}! Only needed to fuse {1} more {2}!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], mergesLeft, mergeColor);
                else if (mergesLeft <= 0 && pointsLeftForCompletion > 0)
                    TaskLabel.text = string.Format("{0}! Only needed {1:n0} more points!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], pointsLeftForCompletion);
                break;
            case Task.TaskType.BreakFrost:
                // Counts frozen tiles by scanning every column; rows with an index less than
                // ExtraTilesAboveCount are skipped and null cells ignored.
                int frostLeft = 0;
                for (int x = 0; x < Tile.MaxCount.x; x++)
                {
                    for (int y = ManagerMono.ExtraTilesAboveCount; y < Tile.MaxCount.y; y++)
                    {
                        if (ManagerMono.Tiles[x, y] != null && ManagerMono.Tiles[x, y].GetEffectStatus() == TileEffectStatus.Frosted)
                        {
                            frostLeft++;
                        }
                    }
                }

                // Same three-way choice as for merges: name whichever of blocks and points is
                // still short.
                if (frostLeft > 0 && pointsLeftForCompletion > 0)
                    TaskLabel.text = string.Format("{0}! Only needed to liberate {1} more blocks and get {2:n0} more points!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], frostLeft, pointsLeftForCompletion);
                else if (frostLeft > 0 && pointsLeftForCompletion <= 0)
                    TaskLabel.text = string.Format("{0}! Only needed to liberate {1} more blocks!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], frostLeft);
                else if (frostLeft <= 0 && pointsLeftForCompletion > 0)
                    TaskLabel.text = string.Format("{0}! Only needed {1:n0} more points!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], pointsLeftForCompletion);
                break;
            case Task.TaskType.KillEnemies:
                // Counts enemies with the same scan as frost, using IsTileAnEnemy on each non-null
                // tile.
                int enemiesLeft = 0;
                for (int x = 0; x < Tile.MaxCount.x; x++)
                {
                    for (int y = ManagerMono.ExtraTilesAboveCount; y < Tile.MaxCount.y; y++)
                    {
                        if (ManagerMono.Tiles[x, y] != null && ManagerMono.IsTileAnEnemy(ManagerMono.Tiles[x, y]))
                        {
                            enemiesLeft++;
                        }
                    }
                }

                if (enemiesLeft > 0 && pointsLeftForCompletion > 0)
                    TaskLabel.text = string.Format("{0}! Only needed to break {1} more enemy and get {2:n0} more points!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], enemiesLeft, pointsLeftForCompletion);
                else if (enemiesLeft > 0 && pointsLeftForCompletion <= 0)
                    TaskLabel.text = string.Format("{0}! Only needed to break {1} more enemy!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], enemiesLeft);
                else if (enemiesLeft <= 0 && pointsLeftForCompletion > 0)
                    TaskLabel.text = string.Format("{0}! Only needed {1:n0} more points!", encouragingStrings[Random.Range(0, encouragingStrings.Length)], pointsLeftForCompletion);
                break;
        }

        
    }
    
    #endregion
}
