/*
 * Confirmation dialog that shows a message in quotes and, on Yes, hands it to a caller-supplied
 * callback. Show raises the panel to the top depth and pauses scrolling; every close path goes
 * through Hide, which restores scrolling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuiPostTwitterScreen : GuiScreen
{
    private UIPanel mainPanel;

    private UIPlayAnimation button_yes, button_no;

    private UILabel label_message;

    private string messageToPost;

    private Action<string> yesCallback;

    public GuiPostTwitterScreen(GameObject go, Dictionary<string, UIButton> buttonsDict,
                               Dictionary<string, UISprite> spritesDict,
                               Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        mainPanel = go.GetComponent<UIPanel>();

        button_yes = go.transform.FindChild("Sprite_WhiteBgYes/Button_Yes").GetComponent<UIPlayAnimation>();
        button_no = go.transform.FindChild("Sprite_WhiteBgNo/Button_No").GetComponent<UIPlayAnimation>();

        label_message = Labels["Label_Message"];



        foreach (UIButton btn in buttonsDict.Values)
        {
            ButtonClickEventMono clickEv = btn.gameObject.AddComponent<ButtonClickEventMono>();

            clickEv.ClickedEvent += delegate {
                AudioManagerMono.Instance.PlayButtonClickedSound();
            };
        }

        // Fires when the Yes animation finishes, not on press, passing the message stored by the
        // last Show; Show must have set the callback before this can run.
        button_yes.onFinished.Add(new EventDelegate(delegate {
            yesCallback(messageToPost);
            Hide();
        }));

        button_no.onFinished.Add(new EventDelegate(delegate {
            Hide();
        }));

        
        // This initial Hide also re-enables scrolling.
        Hide();
    }

	// Methods
    public void Show(string status, Action<string> yesCallback)
    {
        ManagerMono.Instance.EnableScrolling(false);
        // Takes the current highest depth so the dialog draws above open panels.
        mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;
        base.Show();

        messageToPost = status;
        label_message.text = string.Format("\"{0}\"", messageToPost);

        this.yesCallback = yesCallback;
    }

    public override void Hide()
    {
        base.Hide();

        ManagerMono.Instance.EnableScrolling(true);
    }

	public override void Update()
	{
        // Escape closes without invoking the callback, the same as No.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AudioManagerMono.Instance.PlayButtonClickedSound();
			Hide();
        }
	}
}
