// Stands in for the social networks the game posts to (sign-in services, not rebuilt here):
// a post is logged as "<network>: <message>" and always goes through.
using UnityEngine;

public static class SocialNetwork
{
	public static bool Post(string network, string message)
	{
		Debug.Log(network + ": " + message);
		return true;
	}
}
