/*
 * Fades a full-screen panel in, holds it, fades it out and hides it. The fade-in coroutine starts
 * the fade-out when it finishes, so one Fade call runs the whole sequence.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class GuiTransitionScreen : GuiScreen
{
	private UIPanel _mainPanel;

	public GuiTransitionScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict) : base(go, buttonsDict, spritesDict, labelsDict)
	{
		_mainPanel = go.GetComponent<UIPanel>();

		Hide();
	}

	public void Fade(int inTime, int outTime, float delay = .5f)
	{
		ManagerMono.Instance.StartCoroutine(FadeInCo(inTime, outTime, delay));
	}
	/// <summary>
	/// Alpha goes up by 1/inTime on each fixed step, e.g. inTime 10 adds 0.1 per step. With inTime
	/// 0 the loop is skipped and alpha stays 0.
	/// </summary>
	private IEnumerator FadeInCo(int inTime, int outTime, float delay)
	{
		Show();

		_mainPanel.alpha = 0.0f;
		yield return new WaitForFixedUpdate();

		for (int i = 0; i < inTime; i++)
		{
			yield return new WaitForFixedUpdate();
			_mainPanel.alpha += 1.0f / inTime;
		}

		ScreenManager.Instance.StartCoroutine(FadeOutCo(outTime, delay));
	}
	/// <summary>
	/// Waits delay seconds after the fade-in ends, then lowers alpha by 1/outTime on each step and
	/// hides the screen.
	/// </summary>
	private IEnumerator FadeOutCo(int outTime, float delay)
	{
		yield return new WaitForSeconds(delay);

		for (int i = 0; i < outTime; i++)
		{
			yield return new WaitForFixedUpdate();
			_mainPanel.alpha -= 1.0f / outTime;
		}
		
		Hide();
	}
}
