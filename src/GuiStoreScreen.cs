/*
 * Runs the store screen and the confirmation dialog it shows before lives or powerups are granted.
 * The constructor finds every widget by a fixed child path and adds a click sound to each button.
 * It then leaves both the dialog and the screen hidden. Each ShowReadyTo... call fills the
 * dialog's three icon slots, turns off scrolling and sets what runs when the Yes or No button
 * finishes its animation. Scrolling is turned back on by either button or by Hide. Show refreshes
 * the coin count and raises every panel to the top depth, and Escape closes the store.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuiStoreScreen : GuiScreen
{
	/// <summary>
	/// These four panels get the same depth in Show, so the store, its help screens, the dialog and
	/// the collider all draw above other screens.
	/// </summary>
	private UIPanel helpScreenPanel;
	private UIPanel readyToPowerupPanel;
	private UIPanel mainPanel;
	private UIPanel colliderPanel;

	private UILabel label_coins;

	//are you sure/ready to powerup
	private GameObject group_readyToPowerup;
	/// <summary>
	/// Single offers and lives use only the middle slot (index 1), while bundles show all three
	/// slots with the two plus labels between them.
	/// </summary>
	private UISprite sprite_readyPowerup0;
	private UISprite sprite_readyPowerup1;
	private UISprite sprite_readyPowerup2;
	private GameObject object_readyPlus1;
	private GameObject object_readyPlus2;
	private UILabel label_readyPowerup0Amount;
	private UILabel label_readyPowerup1Amount;
	private UILabel label_readyPowerup2Amount;
	private ButtonClickEventMono button_readyYes;
	private ButtonClickEventMono button_readyNo;
	private UILabel label_readySure;

	/// <summary>
	/// Every lookup uses a fixed path under go, so renaming or moving a node in the prefab breaks
	/// the matching lookup.
	/// </summary>
	public GuiStoreScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict) : base(go, buttonsDict, spritesDict, labelsDict)
	{

		readyToPowerupPanel = go.transform.FindChild("Group_AreYouSure").GetComponent<UIPanel>();
		helpScreenPanel = go.transform.FindChild("GuiStoreHelpScreensPanel").GetComponent<UIPanel>();
		mainPanel = go.transform.FindChild("GuiStoreScreenPanel").GetComponent<UIPanel>();
		colliderPanel = go.transform.FindChild("StoreScreenCollider").GetComponent<UIPanel>();

		label_coins = go.transform.FindChild("GuiStoreScreenPanel/Group_YourCoins/Label_Coins").GetComponent<UILabel>();

		//ready to powerup
		group_readyToPowerup = go.transform.FindChild("Group_AreYouSure").gameObject;
		sprite_readyPowerup0 = go.transform.FindChild("Group_AreYouSure/Group_Powerup/Sprite_Powerup0").GetComponent<UISprite>();
		sprite_readyPowerup1 = go.transform.FindChild("Group_AreYouSure/Group_Powerup/Sprite_Powerup1").GetComponent<UISprite>();
		sprite_readyPowerup2 = go.transform.FindChild("Group_AreYouSure/Group_Powerup/Sprite_Powerup2").GetComponent<UISprite>();
		object_readyPlus1 = go.transform.FindChild("Group_AreYouSure/Group_Powerup/Label_Plus1").gameObject;
		object_readyPlus2 = go.transform.FindChild("Group_AreYouSure/Group_Powerup/Label_Plus2").gameObject;
		label_readyPowerup0Amount = go.transform.FindChild("Group_AreYouSure/Group_Powerup/Sprite_Powerup0/Label_Powerup0Amount").GetComponent<UILabel>();
		label_readyPowerup1Amount = go.transform.FindChild("Group_AreYouSure/Group_Powerup/Sprite_Powerup1/Label_Powerup1Amount").GetComponent<UILabel>();
		label_readyPowerup2Amount = go.transform.FindChild("Group_AreYouSure/Group_Powerup/Sprite_Powerup2/Label_Powerup2Amount").GetComponent<UILabel>();
		label_readySure = go.transform.FindChild("Group_AreYouSure/Label_Sure").GetComponent<UILabel>();

		// This runs once per screen instance, and each button gets its own new
		// ButtonClickEventMono whose event plays the click sound.
		foreach (UIButton button in buttonsDict.Values)
		{
			ButtonClickEventMono buttonClickEvent = button.gameObject.AddComponent<ButtonClickEventMono>();
			buttonClickEvent.ClickedEvent += delegate
			{
				AudioManagerMono.Instance.PlayButtonClickedSound();
			};
		}

		button_readyYes = go.transform.FindChild("Group_AreYouSure/Button_Yes").GetComponent<ButtonClickEventMono>();
		button_readyNo = go.transform.FindChild("Group_AreYouSure/Button_No").GetComponent<ButtonClickEventMono>();

		// The dialog group is switched off before the screen is hidden, so the first Show opens
		// the store with the dialog closed.
		HideReadyToPowerup();
		Hide();
	}

	/// <summary>
	/// The n0 format adds group separators for the current culture and no decimals, e.g. 12500
	/// coins shows as "12,500".
	/// </summary>
	public void UpdateCoins()
	{
		label_coins.text = string.Format("{0:n0}", Player.Coins);
	}

	/// <summary>
	/// Only the middle slot is used here, showing a heart with the amount, e.g. amount 3 gives
	/// "X3"; both outer slots and both plus labels are switched off.
	/// </summary>
	public void ShowReadyToPurchaseLives(int amount, System.Action yesCallback = null, System.Action noCallback = null)
	{
		group_readyToPowerup.SetActive(true);

		label_readySure.text = "continue the fun\nwith more lives";

		// Scrolling stays off until the Yes or No animation finishes or the screen is hidden.
		ManagerMono.Instance.EnableScrolling(false);

		sprite_readyPowerup0.gameObject.SetActive(false);
		sprite_readyPowerup2.gameObject.SetActive(false);

		sprite_readyPowerup1.spriteName = "Heart";
		label_readyPowerup1Amount.text = string.Format("X{0}", amount);
		object_readyPlus1.SetActive(false);
		object_readyPlus2.SetActive(false);

		// onFinished is given a new list instead of being added to, so only the callbacks from the
		// latest Show call run. Each one runs its callback if one was given and then turns
		// scrolling back on.
		UIPlayAnimation animation = button_readyYes.GetComponent<UIPlayAnimation>();
		animation.onFinished = new List<EventDelegate>() {
			new EventDelegate(delegate {
				if (yesCallback != null) yesCallback();

				ManagerMono.Instance.EnableScrolling(true);
			})};

		animation = button_readyNo.GetComponent<UIPlayAnimation>();
		animation.onFinished = new List<EventDelegate>() {
			new EventDelegate(delegate {
				if (noCallback != null) noCallback();

				ManagerMono.Instance.EnableScrolling(true);
			})};
	}
	/// <summary>
	/// The number maps to the middle icon: -1 gives ColorChangerBundle and -3 gives
	/// ColorSmasherBundle. Any other value, including -2, becomes "Inventory" plus the number, e.g.
	/// 2 gives "Inventory2".
	/// </summary>
	public void ShowReadyToPowerupSingle(int powerupNumber, int amount, System.Action yesCallback = null, System.Action noCallback = null)
	{
		group_readyToPowerup.SetActive(true);

		label_readySure.text = "ready to\npowerup with";

		ManagerMono.Instance.EnableScrolling(false);

		sprite_readyPowerup0.gameObject.SetActive(false);
		sprite_readyPowerup2.gameObject.SetActive(false);

		if (powerupNumber == -1)
		{
			sprite_readyPowerup1.spriteName = "ColorChangerBundle";
		}
		else if (powerupNumber == -3)
		{
			sprite_readyPowerup1.spriteName = "ColorSmasherBundle";
		}
		else
		{
			sprite_readyPowerup1.spriteName = "Inventory" + powerupNumber;
		}

		label_readyPowerup1Amount.text = string.Format("X{0}", amount);
		object_readyPlus1.SetActive(false);
		object_readyPlus2.SetActive(false);

		UIPlayAnimation animation = button_readyYes.GetComponent<UIPlayAnimation>();
		animation.onFinished = new List<EventDelegate>() {
			new EventDelegate(delegate {
				if (yesCallback != null) yesCallback();

				ManagerMono.Instance.EnableScrolling(true);
			})};

		animation = button_readyNo.GetComponent<UIPlayAnimation>();
		animation.onFinished = new List<EventDelegate>() {
			new EventDelegate(delegate {
				if (noCallback != null) noCallback();

				ManagerMono.Instance.EnableScrolling(true);
			})};
	}
	/// <summary>
	/// Each slot uses the same mapping: -1 gives Heart, -2 ColorChangerBundle, -3
	/// ColorSmasherBundle, and anything else "Inventory"+n. Slot 0 takes powerupNumber1 and
	/// amount1, slot 1 the second pair and slot 2 the third.
	/// </summary>
	public void ShowReadyToPowerupBundle(int powerupNumber1, int powerupNumber2, int powerupNumber3, int amount1, int amount2, int amount3, System.Action yesCallback = null, System.Action noCallback = null)
	{
		group_readyToPowerup.SetActive(true);

		label_readySure.text = "ready to\npowerup with";

		ManagerMono.Instance.EnableScrolling(false);

		// Both outer slots are switched back on here because the lives and single dialogs switch
		// them off.
		sprite_readyPowerup0.gameObject.SetActive(true);
		sprite_readyPowerup2.gameObject.SetActive(true);

		if (powerupNumber1 == -1)
		{
			sprite_readyPowerup0.spriteName = "Heart";
		}
		else if (powerupNumber1 == -2)
		{
			sprite_readyPowerup0.spriteName = "ColorChangerBundle";
		}
		else if (powerupNumber1 == -3)
		{
			sprite_readyPowerup0.spriteName = "ColorSmasherBundle";
		}
		else
		{
			sprite_readyPowerup0.spriteName = "Inventory" + powerupNumber1;
		}

		if (powerupNumber2 == -1)
		{
			sprite_readyPowerup1.spriteName = "Heart";
		}
		else if (powerupNumber2 == -2)
		{
			sprite_readyPowerup1.spriteName = "ColorChangerBundle";
		}
		else if (powerupNumber2 == -3)
		{
			sprite_readyPowerup1.spriteName = "ColorSmasherBundle";
		}
		else
		{
			sprite_readyPowerup1.spriteName = "Inventory" + powerupNumber2;
		}

		if (powerupNumber3 == -1)
		{
			sprite_readyPowerup2.spriteName = "Heart";
		}
		else if (powerupNumber3 == -2)
		{
			sprite_readyPowerup2.spriteName = "ColorChangerBundle";
		}
		else if (powerupNumber3 == -3)
		{
			sprite_readyPowerup2.spriteName = "ColorSmasherBundle";
		}
		else
		{
			sprite_readyPowerup2.spriteName = "Inventory" + powerupNumber3;
		}

		label_readyPowerup0Amount.text = string.Format("X{0}", amount1);
		label_readyPowerup1Amount.text = string.Format("X{0}", amount2);
		label_readyPowerup2Amount.text = string.Format("X{0}", amount3);
		object_readyPlus1.SetActive(true);
		object_readyPlus2.SetActive(true);

		UIPlayAnimation animation = button_readyYes.GetComponent<UIPlayAnimation>();
		animation.onFinished = new List<EventDelegate>() {
			new EventDelegate(delegate {
				if (yesCallback != null) yesCallback();

				ManagerMono.Instance.EnableScrolling(true);
			})};

		animation = button_readyNo.GetComponent<UIPlayAnimation>();
		animation.onFinished = new List<EventDelegate>() {
			new EventDelegate(delegate {
				if (noCallback != null) noCallback();

				ManagerMono.Instance.EnableScrolling(true);
			})};
	}
	/// <summary>
	/// Only the group is switched off; scrolling is left as it is.
	/// </summary>
	public void HideReadyToPowerup()
	{
		group_readyToPowerup.SetActive(false);
	}

	/// <summary>
	/// The y position is reset to 40 while x and z are kept, and all four panels take the current
	/// highest depth before base.Show runs.
	/// </summary>
	public override void Show()
	{
		label_coins.text = string.Format("{0:n0}", Player.Coins);

		mainPanel.transform.localPosition = new Vector3(mainPanel.transform.localPosition.x, 40.0f, mainPanel.transform.localPosition.z);

		colliderPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;

		mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;
		helpScreenPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;
		readyToPowerupPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;

		base.Show();
	}
	/// <summary>
	/// Scrolling is turned back on here so that closing the store while a dialog is open does not
	/// leave it off.
	/// </summary>
	public override void Hide()
	{
		ManagerMono.Instance.EnableScrolling(true);
		base.Hide();
	}
	/// <summary>
	/// Escape acts only while this is the active screen and buttons can be clicked. It hides the
	/// store, sets play mode and then calls DisableButtonsFor with 0.7.
	/// </summary>
	public override void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (ScreenManager.Instance.currentActiveScreen == this && ScreenManager.Instance.CanClickButtons)
			{
				AudioManagerMono.Instance.PlayButtonClickedSound();

				ScreenManager.Instance.Hide(ScreenManager.Instance.StoreScreen);
				ManagerMono.IsPlayMode = true;
				ScreenManager.Instance.DisableButtonsFor(.7f);
			}
		}
	}

}
