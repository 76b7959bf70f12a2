/*
 * Shows the objectives panel for the current level. Each Show fills the level number, task text,
 * best score, star fill and objective icon from the current level and saved player data, then
 * starts a delayed coroutine that pulses the play button group. A counter shared by Show, Hide and
 * the coroutine cancels pulses that are still waiting, and a flag ends a running one. Update
 * refreshes the lives countdown every frame and handles Escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiObjectivesScreen : GuiScreen
{
    /// <summary>
    /// Keeps the pulse loop running; Show and Hide clear it so a running loop exits at its next
    /// fixed step.
    /// </summary>
    private bool _areButtonsMoving = false;
    /// <summary>
    /// Bumped by each coroutine start and each Hide; a waiting coroutine compares its own value
    /// against it.
    /// </summary>
    private int _buttonMovesStarted;

    private GameObject playButtonGroup;
    
    public GuiObjectivesScreen(GameObject go, Dictionary<string,UIButton> buttonsDict, 
                               Dictionary<string,UISprite> spritesDict, 
                               Dictionary<string,UILabel> labelsDict) : base(go, buttonsDict, spritesDict, labelsDict) 
	{
        // Every button gets a grey pressed tint and a click sound.
        foreach (UIButton btn in buttonsDict.Values)
        {
            btn.pressed = Color.grey;
            ButtonClickEventMono clickEv = btn.gameObject.AddComponent<ButtonClickEventMono>();

            clickEv.ClickedEvent += delegate {
                AudioManagerMono.Instance.PlayButtonClickedSound();
            };
        }

        playButtonGroup = go.transform.FindChild("PlayButtonGroup").gameObject;
        
        Hide();
	}

    public override void Show()
    {
        _areButtonsMoving = false;
        base.Show();
        SetObjectivesScreenData();
        // Started on the manager, since this class is not a MonoBehaviour and cannot host
        // coroutines.
        ManagerMono.Instance.StartCoroutine(ButtonMoves());
    }

    public override void Hide()
    {
        _areButtonsMoving = false;
        _buttonMovesStarted++;
        base.Hide();
    }

    private IEnumerator ButtonMoves()
    {
        // A later Show or a Hide during the wait ends this coroutine, so one pulse runs at most.
        int started = ++_buttonMovesStarted;
        yield return new WaitForSeconds(1.5f);
        if (started != _buttonMovesStarted)
        {
            yield break;
        }

        _areButtonsMoving = true;
        int peakValue = 0;
        // Resets scale so a pulse cut short by Hide mid-growth does not leave the group enlarged
        // for the next run.
        playButtonGroup.transform.localScale = new Vector3(1f, 1f, 1f);


        while (_areButtonsMoving)
        {
            // One cycle spans 40 fixed steps: 0-4 grow by 0.01 to 1.05, 5-9 shrink back to 1.0,
            // 10-14 grow by 0.011 to 1.055, 15-19 shrink back, 20-39 hold still; at 40 the modulo
            // resets the count.
            if (peakValue % 40 == 0)
            {
                peakValue = 0;
            }
            if (peakValue < 5)
            {
                playButtonGroup.transform.localScale += new Vector3(.01f, .01f, 0f);
            }

            else if (peakValue < 10)
            {
                playButtonGroup.transform.localScale -= new Vector3(.01f, .01f, 0f);
            }

            else if (peakValue < 15)
            {
                playButtonGroup.transform.localScale += new Vector3(.011f, .011f, 0f);
            }

            else if (peakValue < 20)
            {
                playButtonGroup.transform.localScale -= new Vector3(.011f, .011f, 0f);
            }
            peakValue++;
            yield return new WaitForFixedUpdate();
        }
    }
	public UISprite PlayButtonSprite
	{
		get { return Sprites["PlayButton"];}
	}

	public UILabel PlayButtonLabel
	{
		get { return Labels["PlayButtonLabel"];}
	}

	public UISprite PlayButtonRedArrow
	{
		get { return Sprites["PlayButtonRedArrow"];}
	}

	public UISprite StarsFg
	{
		get { return Sprites["StarsFg"];}
	}

    public UILabel YourBestLabel
    {
        get { return Labels["YourBestLabel"]; }
    }

    public UILabel TaskLabel
	{
		get { return Labels["TaskLabel"];}
	}

	public UISprite ObjectiveIcon
	{
		get { return Sprites["ObjectiveIcon"];}
	}

	public UISprite ObjectivesScreenForeground
	{
		get { return Sprites["ObjectivesScreenFg"]; }
	}

	public UILabel LevelNumberLabel
	{
		get { return Labels["LevelNumber"]; }
	}

	public UILabel NumberOfLivesLabel
	{
		get { return Labels["NumberOfLives"]; }
	}

	public UILabel LivesCounterLabel
	{
		get { return Labels["LivesCounter"]; }
	}

	private void SetObjectivesScreenData()
	{
		ScreenManager.Instance.ObjectivesScreen.UpdateLivesCounterLabel();

        ManagerMono.Instance.PopulateObjectivesInventoryGrid();

        ObjectivesScreenForeground.color = GuiLevelScreen.GetWorldBackgroundColor(ManagerMono.Instance.CurrentWorld);

        // CurrentLevel is zero-based here, so level 0 shows as Level 1.
        LevelNumberLabel.text = "Level " + (ManagerMono.Instance.CurrentLevel + 1);

        TaskLabel.text = ManagerMono.Instance.currentLevelData.GetTask().GetTaskDescription();

        // n0 adds group separators and drops decimals: 12345 shows as 12,345 in an English
        // culture.
        YourBestLabel.text = "Your best: " + string.Format("{0:n0}", Player.AllSavedLevelData[ManagerMono.Instance.CurrentLevel].BestPoints);

        // A full bar means 3 stars; 2 stars give 2/3.0 = 0.667.
        StarsFg.fillAmount = Player.AllSavedLevelData[ManagerMono.Instance.CurrentLevel].StarsEarned/3.0f;
        // Task types not matched below keep the icon from the previous Show.
        if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.Points)
        {
            ObjectiveIcon.spriteName = "PointsIcon";
        }

        else if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.KillEnemies)
        {
            ObjectiveIcon.spriteName = "EnemiesIcon";
        }

        else if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.BreakFrost)
        {
            ObjectiveIcon.spriteName = "LiberateIcon";
        }

        else if (ManagerMono.Instance.currentLevelData.GetTask().GetTaskType() == Task.TaskType.Merges)
        {
            ObjectiveIcon.spriteName = "MergesIcon";
        }

	}

	private void SetNumberOfLives()
	{
		NumberOfLivesLabel.text = TimeManager.Instance.NumLives.ToString();
	}

	public void UpdateLivesCounterLabel()
	{
		// Two digits each: 4 minutes 7 seconds shows as 04:07.
		LivesCounterLabel.text = String.Format("{0:00}:{1:00}", TimeManager.Instance.MinutesLeft, TimeManager.Instance.SecondsLeft);
		SetNumberOfLives();
		ShouldSetLivesTimerActive();
    }

	private void ShouldSetLivesTimerActive()
	{
		if (TimeManager.Instance.NumLives >= TimeManager.Instance.MAX_NUM_LIVES)
		{
			Hide(LivesCounterLabel);
		}

		else
		{
			Show(LivesCounterLabel);
		}
		
	}

    public override void Update()
	{
		// Called every frame, so the countdown text and its visibility follow the lives timer
		// while the screen is updated.
		UpdateLivesCounterLabel();

		if (Input.GetKeyDown(KeyCode.Escape) && ScreenManager.Instance.currentActiveScreen == this && ScreenManager.Instance.CanClickButtons)
		{
			AudioManagerMono.Instance.PlayButtonClickedSound();
			ScreenManager.Instance.Hide(ScreenManager.Instance.ObjectivesScreen);
			ManagerMono.Instance.ClearGrid(ManagerMono.Instance.ObjectivesInventoryGrid);
			ManagerMono.Instance.RemoveLevelObject();
			// A 0.4 s lockout keeps repeated Escape presses or taps from acting while the screen
			// closes.
			ScreenManager.Instance.DisableButtonsFor(0.4f);
		}
    }
}
