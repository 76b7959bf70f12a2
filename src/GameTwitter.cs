using UnityEngine;

/// <summary>
/// Posts to Twitter after the player confirms the status on GuiPostTwitterScreen. The first post
/// that goes through earns the "post for coins" offer of the level-complete screen.
/// </summary>
public class GameTwitter : MonoBehaviour
{
	public static GameTwitter instance;

	private const string Network = "Twitter";
	private const string HasSharedKey = "HasSharedToTwitter";
	private const int CoinsForFirstPost = 25;

	private void Awake()
	{
		instance = this;
	}

	public void PostStatus(string status)
	{
		ScreenManager.Instance.PostTwitterScreen.Show(status, Post);
	}

	public void PostFinishedLevel(int starsEarned)
	{
		PostStatus(string.Format("Got {0} {1} on level {2} of {3}!", starsEarned, starsEarned == 1 ? "star" : "stars",
			ManagerMono.Instance.CurrentLevel + 1, GameFacebook.WorldName()));
	}

	public void PostFinishedWorldStatus()
	{
		PostStatus(string.Format("Finished {0} with {1} stars!", GameFacebook.WorldName(),
			Player.AllSavedWorldData[ManagerMono.Instance.CurrentWorld].StarsEarned));
	}

	private void Post(string status)
	{
		if (SocialNetwork.Post(Network, status))
		{
			if (!PlayerPrefs.HasKey(HasSharedKey))
			{
				Player.AddCoins(CoinsForFirstPost);
				ManagerMono.Instance.UpdateAllCoinLabels();
			}
			PlayerPrefs.SetInt(HasSharedKey, 1);
		}
	}
}
