// Stand-in for the UniRate plug-in: counts uses and, when enough are logged, asks for a rating through the game's rate screen.
using UnityEngine;

/// <summary>
/// Uses and the player's answer are kept in PlayerPrefs. The network counts as always available.
/// </summary>
public class UniRate : MonoBehaviour
{
	/// <summary>
	/// Logged uses needed before the prompt is due.
	/// </summary>
	const int UsesUntilPrompt = 10;

	const string UsesKey = "UniRate:Uses";
	const string AnsweredKey = "UniRate:Answered";

	public static UniRate Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void LogEvent(bool withPrompt)
	{
		PlayerPrefs.SetInt(UsesKey, PlayerPrefs.GetInt(UsesKey) + 1);
		if (withPrompt && ShouldPromptForRating()) PromptIfNetworkAvailable();
	}

	/// <summary>
	/// True once enough uses are logged, unless the player has rated or declined.
	/// </summary>
	public bool ShouldPromptForRating()
	{
		return PlayerPrefs.GetInt(AnsweredKey) == 0 && PlayerPrefs.GetInt(UsesKey) >= UsesUntilPrompt;
	}

	/// <summary>
	/// Shows the game's rate screen; its buttons answer through the three messages below.
	/// </summary>
	public void PromptIfNetworkAvailable()
	{
		ScreenManager.Instance.Show(ScreenManager.Instance.RateScreen);
	}

	void UniRateUserWantToRate()
	{
		Debug.Log("UniRate: the store page would open to rate the app");
		PlayerPrefs.SetInt(AnsweredKey, 1);
	}

	void UniRateUserWantRemind()
	{
		PlayerPrefs.SetInt(UsesKey, 0);
	}

	void UniRateUserDeclinedPrompt()
	{
		PlayerPrefs.SetInt(AnsweredKey, 1);
	}
}
