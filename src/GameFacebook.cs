using UnityEngine;

/// <summary>
/// Posts to Facebook. The first post that goes through earns the "post for coins" offer of the
/// level-complete screen.
/// </summary>
public class GameFacebook : MonoBehaviour
{
	public static GameFacebook instance;

	/// <summary>
	/// The world names, by world number: the level screen's own list, each on one line.
	/// </summary>
	public static readonly string[] worldNames = System.Array.ConvertAll(GuiLevelScreen.WorldNames, name => name.Replace('\n', ' '));

	private const string Network = "Facebook";
	private const string HasSharedKey = "HasSharedToFacebook";
	private const int CoinsForFirstPost = 25;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// imageUrl may be empty for a post without a picture.
	/// </summary>
	public void PostStatus(string headline, string description, string imageUrl)
	{
		string message = headline + " " + description;
		if (!string.IsNullOrEmpty(imageUrl))
		{
			message += " " + imageUrl;
		}
		if (SocialNetwork.Post(Network, message))
		{
			if (!PlayerPrefs.HasKey(HasSharedKey))
			{
				Player.AddCoins(CoinsForFirstPost);
				ManagerMono.Instance.UpdateAllCoinLabels();
			}
			PlayerPrefs.SetInt(HasSharedKey, 1);
		}
	}

	public void PostFinishedLevel(int starsEarned)
	{
		PostStatus(string.Format("Level {0} complete!", ManagerMono.Instance.CurrentLevel + 1),
			string.Format("Got {0} {1} in {2}!", starsEarned, starsEarned == 1 ? "star" : "stars", WorldName()),
			string.Empty);
	}

	public void PostFinishedWorldStatus()
	{
		PostStatus(string.Format("{0} complete!", WorldName()),
			string.Format("Got {0} stars in all its levels!", Player.AllSavedWorldData[ManagerMono.Instance.CurrentWorld].StarsEarned),
			string.Empty);
	}

	/// <summary>
	/// The current world's name, on one line.
	/// </summary>
	public static string WorldName()
	{
		return worldNames[ManagerMono.Instance.CurrentWorld];
	}
}
