/*
 * Each test drives a GameRun through scripted commands such as wait, click, key, register and
 * login, all inside Isolated.Run. It then checks the static Player, ScreenManager and PlayerPrefs
 * state and the text in the run's Log. Settings shared across the process, such as
 * AppStore.AnswersPaid and WebRequest.DefaultWebProxy, are set inside a test body, and the proxy
 * is put back in a finally block.
 */
using System.Net;
using UnityEngine;
using Xunit;

/// <summary>The game's own classes that the shop, the inventory, the posts and the rate prompt rest on, through the host's start.</summary>
public class ShopAndSocialTests
{
	/// <summary>
	/// Indexes the inventory's item list directly by the powerup id, so the id must be a valid list
	/// index.
	/// </summary>
	static int Amount(int powerupId)
	{
		return Player.Inventory.GetItems()[powerupId].GetAmount();
	}

	[Fact]
	public void TheStartPackSurvivesARestart()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.Do("wait 8");
			Assert.Equal(3, Amount(16));
			game.Quit();

			// A second run on the first run's SaveDir, started after Quit, must show the same
			// count of 3.
			new GameRun(game.SaveDir).Do("wait 8");
			Assert.Equal(3, Amount(16));
		});
	}

	[Fact]
	public void AnUnpaidPurchaseGrantsNothingAndAPaidOneGrantsItsAmount()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.Do("wait 8", "click PlayButton", "wait 1", "click WorldBuyButton", "wait 1");
			game.Do("click ThunderBuyButton", "wait 1", "click Button_Yes", "wait 2");
			// Before AnswersPaid is set, the confirmed purchase leaves the count at 3 and is
			// logged as not paid.
			Assert.Equal(3, Amount(16));
			Assert.Contains("purchase thunders not paid", game.Log);

			// With the store answering paid, the same steps raise the count from 3 to 6.
			AppStore.AnswersPaid = true;
			game.Do("click ThunderBuyButton", "wait 1", "click Button_Yes", "wait 2");
			Assert.Equal(6, Amount(16));
		});
	}

	[Fact]
	public void BuyingAWorldWithTooFewCoinsUnlocksNothingAndOffersCoins()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.Do("wait 8", "click PlayButton", "wait 1", "click LockedQuestionMark1", "wait 1", "click BuyWithCoinsButton", "wait 1");
			// World 1 stays locked at 0, and a coins pack purchase is logged instead.
			Assert.Equal(0, Player.AllSavedWorldData[1].IsUnlocked);
			Assert.Contains("purchase coins_pack_2", game.Log);
		});
	}

	[Fact]
	public void ATweetIsAskedFirstAndOnlyTheFirstPostGivesCoins()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.Do("wait 8", "click PlayButton", "wait 1", "click WorldSettingsButton", "wait 1", "click TrophiesButton", "wait 1");
			int coins = Player.Coins;
			// The first click only opens the post screen, and coins change only after Button_Yes.
			game.Do("click LordRedTwitterButton", "wait 1");
			Assert.True(ScreenManager.Instance.PostTwitterScreen.GameObject.activeInHierarchy);
			Assert.Equal(coins, Player.Coins);

			game.Do("click Button_Yes", "wait 2");
			Assert.Equal(coins + 25, Player.Coins);
			Assert.True(PlayerPrefs.HasKey("HasSharedToTwitter"));

			// A second confirmed post leaves the total at coins + 25.
			game.Do("click LordRedTwitterButton", "wait 1", "click Button_Yes", "wait 2");
			Assert.Equal(coins + 25, Player.Coins);
		});
	}

	[Fact]
	public void TheRatePromptShowsTheRateScreenAfterEnoughPlays()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.Do("wait 8");
			// Nine play-and-escape rounds leave the rate screen hidden, and the tenth play shows
			// it.
			for (int i = 0; i < 9; i++)
				game.Do("click PlayButton", "wait 1", "key Escape", "wait 1");
			Assert.False(ScreenManager.Instance.RateScreen.GameObject.activeInHierarchy);

			game.Do("click PlayButton", "wait 1");
			Assert.True(ScreenManager.Instance.RateScreen.GameObject.activeInHierarchy);
		});
	}
}

/// <summary>WebService's login and register, against the account server stand-in reached through the proxy setting.</summary>
public class AccountTests
{
	[Fact]
	public void ARegisteredUserLogsInOnlyWithTheSamePassword()
	{
		Isolated.Run(() =>
		{
			var server = new AccountServer(0);
			server.Start();
			// Keeps the process-wide proxy so the finally block can restore it, then routes
			// requests to the local server's assigned port.
			IWebProxy proxy = WebRequest.DefaultWebProxy;
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
			try
			{
				var game = new GameRun();
				game.Do("register ann secret ann@mail.example", "login ann secret", "login ann wrong");
				Assert.Contains("Register: True", game.Log);
				Assert.Contains("Login: True", game.Log);
				Assert.Contains("Login: False", game.Log);

				// No server to answer: the login is reported as failed too.
				server.Stop();
				game.Do("login ann secret");
				// Splitting on the text yields one more piece than matches: the wrong password
				// plus the stopped server make 2.
				Assert.Equal(2, game.Log.Split(new[] { "Login: False" }, System.StringSplitOptions.None).Length - 1);
			}
			finally
			{
				WebRequest.DefaultWebProxy = proxy;
				server.Stop();
			}
		});
	}
}
