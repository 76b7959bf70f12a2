/*
 * Rating prompt with four buttons that each forward a choice by message name to the rating
 * component, then close. Choices act only while ScreenManager allows clicks and lock input for 0.4
 * s afterwards. Showing pauses scrolling and hiding restores it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiRateScreen : GuiScreen
{
	private UIButton button_rate, button_later, button_nope, button_close;

	public GuiRateScreen(GameObject go, Dictionary<string, UIButton> buttonsDict,
                               Dictionary<string, UISprite> spritesDict,
                               Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
		button_rate = Buttons["Button_Sure"];
		button_later = Buttons["Button_Later"];
		button_nope = Buttons["Button_Nope"];
		button_close = Buttons["Button_Close"];

		foreach (UIButton btn in buttonsDict.Values)
        {
            ButtonClickEventMono clickEv = btn.gameObject.AddComponent<ButtonClickEventMono>();

            clickEv.ClickedEvent += delegate {
                AudioManagerMono.Instance.PlayButtonClickedSound();
            };
        }

		button_rate.onClick.Add(new EventDelegate(delegate {
			if(ScreenManager.Instance.CanClickButtons) {
				// SendMessage calls a method by this name on the component's GameObject, so a name
				// mismatch surfaces only at runtime.
				UniRate.Instance.SendMessage("UniRateUserWantToRate");
				Hide();
				ScreenManager.Instance.DisableButtonsFor(0.4f);
			}
		}));

		button_later.onClick.Add(new EventDelegate(delegate {
			if(ScreenManager.Instance.CanClickButtons) {
				UniRate.Instance.SendMessage("UniRateUserWantRemind");
				Hide();
				ScreenManager.Instance.DisableButtonsFor(0.4f);
			}
		}));

		// The Nope and close buttons send the same decline message, so closing counts as
		// declining.
		button_nope.onClick.Add(new EventDelegate(delegate {
			if(ScreenManager.Instance.CanClickButtons) {
				UniRate.Instance.SendMessage("UniRateUserDeclinedPrompt");
				Hide();
				ScreenManager.Instance.DisableButtonsFor(0.4f);
			}
		}));

		button_close.onClick.Add(new EventDelegate(delegate {
			if(ScreenManager.Instance.CanClickButtons) {
				UniRate.Instance.SendMessage("UniRateUserDeclinedPrompt");
				Hide();
				ScreenManager.Instance.DisableButtonsFor(0.4f);
			}
		}));


		// This initial Hide also calls EnableScrolling(true).
		Hide();
    }

	// Methods
	public override void Show()
	{
		base.Show();
		ManagerMono.Instance.EnableScrolling(false);
	}

	public override void Hide()
    {
        base.Hide();
		ManagerMono.Instance.EnableScrolling(true);
    }

	public override void Update()
	{
		// Escape closes without sending any choice and without the CanClickButtons check the
		// buttons use.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			AudioManagerMono.Instance.PlayButtonClickedSound();
			Hide();
		}
	}
}
