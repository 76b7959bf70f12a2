/*
 * Drives an overlay panel that tells the player how many stars unlock the next world and shows
 * their coin total. The constructor finds the panel, the coin label and the top label, adds a
 * click sound to every button, and starts hidden. ShowPanel fills both labels, puts the panel at
 * the current highest depth and starts a fade-in coroutine on ManagerMono. Hide and the Escape key
 * both start the fade-out coroutine, which deactivates the panel when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiUnlockWorldScreen : GuiScreen
{
	#region PRIVATE

	private UIPanel mainPanel;

	private UILabel label_coins;
	private UILabel label_unlockNextWorld;

	/// <summary>
	/// Records which ShowPanel branch was last used: true means the current world is the one being
	/// played, false means the current world is the one that is locked.
	/// </summary>
	public bool WasEndOfLevel = false;

	#endregion

	#region CTOR

	public GuiUnlockWorldScreen (GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict) : base (go, buttonsDict, spritesDict, labelsDict)
	{
		mainPanel = go.GetComponent<UIPanel> ();

		label_coins = go.transform.FindChild (@"GuiUnlockWorldPanel/Group_YourCoins/Label_Coins").GetComponent<UILabel> ();

		label_unlockNextWorld = Labels ["GuiUnlockWorldTopLabel"];

		foreach (UIButton button in buttonsDict.Values) {
			// Each button gets its own ButtonClickEventMono, whose ClickedEvent plays the shared
			// click sound.
			ButtonClickEventMono buttonClickEvent = button.gameObject.AddComponent<ButtonClickEventMono> ();
			buttonClickEvent.ClickedEvent += () => AudioManagerMono.Instance.PlayButtonClickedSound ();
		}

		Hide ();
	}

	#endregion

	#region METHODS

	public void FadeInUnlockWorldPanel ()
	{
		ManagerMono.Instance.StartCoroutine (FadeInUnlockWorldPanelCo ());
	}

	public void FadeOutUnlockWorldPanel ()
	{
		ManagerMono.Instance.StartCoroutine (FadeOutUnlockWorldPanelCo ());
	}

	private IEnumerator FadeInUnlockWorldPanelCo ()
	{
		// The panel must be active before its alpha changes are visible; FadeOutUnlockWorldPanelCo
		// deactivates it again.
		mainPanel.gameObject.SetActive (true);

		mainPanel.alpha = 0;

		yield return new WaitForFixedUpdate();

		// After one extra fixed-update wait, five steps of 0.2 take alpha from 0 to 1, so the
		// fade-in lasts six physics steps.
		for (int i = 0; i < 5; ++i) {
			yield return new WaitForFixedUpdate();

			mainPanel.alpha += .2f;
		}
	}

	public IEnumerator FadeOutUnlockWorldPanelCo ()
	{
		mainPanel.alpha = 1;

		yield return new WaitForFixedUpdate();

		for (int i = 0; i < 5; ++i) {
			yield return new WaitForFixedUpdate();

			mainPanel.alpha -= .2f;
		}

		// Deactivation waits until the five 0.2 decrements have brought alpha from 1 down to 0.
		mainPanel.gameObject.SetActive (false);
	}

	public void UpdateCoins ()
	{
		// The n0 format gives no decimals and the current culture's group separators, so 12345
		// becomes 12,345 in an English culture.
		label_coins.text = System.String.Format("{0:n0}", Player.Coins);
	}

	public void ShowPanel (bool wasEndOfLevel)
	{
		mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;

		WasEndOfLevel = wasEndOfLevel;

		// At the end of a level the current world is the one played. For example, CurrentWorld 2
		// names worlds 2 and 3, and the other branch names worlds 1 and 2.
		if (wasEndOfLevel) {
			label_unlockNextWorld.text = string.Format("Earn 50 or more stars in {0} to unlock {1}",
			                                           GameFacebook.worldNames [ManagerMono.Instance.CurrentWorld],
			                                           GameFacebook.worldNames [ManagerMono.Instance.CurrentWorld + 1]);
		}
		else
		{
			label_unlockNextWorld.text = string.Format("Earn 50 or more stars in {0} to unlock {1}",
			                                           GameFacebook.worldNames [ManagerMono.Instance.CurrentWorld - 1],
			                                           GameFacebook.worldNames [ManagerMono.Instance.CurrentWorld]);
		}

		label_coins.text = System.String.Format("{0:n0}", Player.Coins);

		mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;

		base.Show ();
		FadeInUnlockWorldPanel ();
	}

	public override void Hide ()
	{
		FadeOutUnlockWorldPanel ();

		base.Hide ();
	}

	public override void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			AudioManagerMono.Instance.PlayButtonClickedSound ();

			Hide ();
			// Re-enables scrolling on ManagerMono when Escape closes the panel.
			ManagerMono.Instance.EnableScrolling (true);
		}
	}

	#endregion
}
