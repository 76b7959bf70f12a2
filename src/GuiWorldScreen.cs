/*
 * Shows the world-selection list, with a background, name, star bar and lock marks for each world,
 * plus a lives count and a refill timer. Its getters build dictionary keys from a world index, so
 * each widget is reached as prefix + index. Show resets the grid position and then calls
 * SetWorldScreenData, which colours and toggles each world's widgets from
 * Player.AllSavedWorldData. Update refreshes the lives display on each call and sends Escape back
 * to the title screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiWorldScreen : GuiScreen 
{
	#region PRIVATE

	private GameObject mainGrid;

	#endregion

	#region CTOR
	
	public GuiWorldScreen (GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict) : base (go, buttonsDict, spritesDict, labelsDict)
	{
		// The child path must exist under the screen object, or the constructor throws.
		mainGrid = go.transform.FindChild (@"ScrollView/Grid").gameObject;

		foreach (UIButton button in buttonsDict.Values) {
			ButtonClickEventMono buttonClickEvent = button.gameObject.AddComponent<ButtonClickEventMono> ();
			buttonClickEvent.ClickedEvent += () => AudioManagerMono.Instance.PlayButtonClickedSound ();
		}

		Hide ();
	}
		
	#endregion

	#region METHODS

	#region OVERRIDES

	public override void Show ()
	{
		// Only the y offset is reset, to 56. Each Show therefore starts the list at the same
		// vertical position, whatever the earlier scrolling was.
		mainGrid.transform.localPosition = new Vector3 (mainGrid.transform.localPosition.x, 
		                                                56f, 
		                                                mainGrid.transform.localPosition.z);

		base.Show ();

		// World data is applied after base.Show so it reflects the latest save on every opening.
		SetWorldScreenData ();
	}

	public override void Hide ()
	{
		base.Hide ();
	}

	#endregion

	#endregion

	#region GETTERS

	/// <summary>
	/// The key is the prefix plus the index, for example WorldNumber3. An index with no matching
	/// widget throws KeyNotFoundException.
	/// </summary>
	public UIButton WorldButton (int i)
	{
		return Buttons [@"WorldNumber" + i];
	}

	public UILabel WorldName (int i)
	{
		return Labels [@"WorldName" + i];
	}

	public UISprite WorldQuestionMarks (int i)
	{
		return Sprites [@"LockedQuestionMark" + i];
	}

	public UILabel WorldLockedLabel (int i)
	{
		return Labels [@"WorldLockedLabel" + i];
	}

	public UISprite WorldLockedIcon (int i)
	{
		return Sprites [@"LockedIcon" + i];
	}

	public UISprite WorldBackgroundSegment (int i)
	{
		return Sprites [@"BackgroundSegments" + i];
	}

	public UISprite WorldStarsFgSprite (int i)
	{
		// The index sits between the two parts, so i = 2 reads the sprite keyed WorldStars2Fg.
		return Sprites [@"WorldStars" + i + @"Fg"];
	}

	public UISprite WorldStarsBgSprite (int i)
	{
		return Sprites [@"WorldStars" + i + @"Bg"];
	}

	public UILabel NumberOfLivesLabel
	{
		get { return Labels [@"NumberOfLives"]; }
	}

	public UILabel LivesCounterLabel
	{
		get { return Labels [@"LivesCounter"]; }
	}

	private void SetNumberOfLives ()
	{
		NumberOfLivesLabel.text = TimeManager.Instance.NumLives.ToString ();
	}

	public void UpdateLivesCounterLabel ()
	{
		// Both fields are padded to two digits, so 4 minutes and 7 seconds shows as 04:07.
		LivesCounterLabel.text = string.Format ("{0:00}:{1:00}",
		                                        TimeManager.Instance.MinutesLeft,
		                                        TimeManager.Instance.SecondsLeft);

		SetNumberOfLives ();

		ShouldSetLivesTimerActive ();
	}

	private void ShouldSetLivesTimerActive ()
	{
		// With full lives there is nothing to count down, so the timer label is hidden; otherwise
		// it is shown.
		if (TimeManager.Instance.NumLives >= TimeManager.Instance.MAX_NUM_LIVES) {
			Hide (LivesCounterLabel);
		}
		else {
			Show (LivesCounterLabel);
		}
	}

	#endregion

	#region UPDATE

	public override void Update ()
	{
		UpdateLivesCounterLabel ();

		// Escape works only when this screen is the active one and button input is allowed, so it
		// is ignored while another screen is on top.
		if (Input.GetKeyDown (KeyCode.Escape) &&
		    ScreenManager.Instance.currentActiveScreen == this &&
		    ScreenManager.Instance.CanClickButtons) {
			AudioManagerMono.Instance.PlayButtonClickedSound ();

			ScreenManager.Instance.Hide (ScreenManager.Instance.WorldScreen);
			ScreenManager.Instance.Show (ScreenManager.Instance.TitleScreen);
			// Blocks clicks for 0.4 seconds so the switch to the title screen is not interrupted
			// by another input.
			ScreenManager.Instance.DisableButtonsFor (0.4f);
		}
	}

	#endregion

	public void SetWorldScreenData ()
	{
		for (int i = 0; i < ManagerMono.NumberOfWorlds; ++i) 
		{
			// IsUnlocked is an integer flag; only the value 1 counts as unlocked.
			if (Player.AllSavedWorldData [i].IsUnlocked == 1) {
				WorldBackgroundSegment (i).color = Color.white;
				WorldName (i).color = Color.white;
				WorldButton (i).collider.enabled = true;

				// The bar fills against 75 stars, so 50 stars gives a fill of about 0.667.
				WorldStarsFgSprite (i).fillAmount = Player.AllSavedWorldData [i].StarsEarned / 75f;

				WorldLockedLabel (i).enabled = false;
				WorldLockedIcon (i).enabled = false;
				WorldQuestionMarks (i).gameObject.SetActive (false);

				WorldStarsBgSprite (i).enabled = true;
				WorldStarsFgSprite (i).enabled = true;
			}
			else {
				// Locked worlds are dimmed and their button collider is turned off so they can't
				// be clicked.
				WorldBackgroundSegment (i).color = new Color (.2f, .2f, .2f);
				WorldName (i).color = new Color (.4f, .4f, .4f, .35f);
				WorldButton (i).collider.enabled = false;

				WorldLockedIcon (i).enabled = true;

				// Indexes at or past CurrentAvailableWorlds get "coming soon" without a question
				// mark. Lower indexes that are still locked get "locked" with the question mark.
				if (i >= ManagerMono.CurrentAvailableWorlds) {
					WorldQuestionMarks (i).gameObject.SetActive (false);
					WorldLockedLabel (i).enabled = true;
					WorldLockedLabel (i).text = "coming soon";
				}
				else {
					WorldQuestionMarks (i).gameObject.SetActive (true);
					WorldLockedLabel (i).enabled = true;
					WorldLockedLabel (i).text = "locked";
				}

				WorldStarsBgSprite (i).enabled = false;
				WorldStarsFgSprite (i).enabled = false;
			}
		}
	}
}
