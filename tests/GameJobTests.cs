using UnityEngine;
using Xunit;

/// <summary>The jobs of the start issue, each through the host's own start and commands.</summary>
public class GameJobTests
{
	static bool Shown(GuiScreen screen)
	{
		return screen.GameObject != null && screen.GameObject.activeInHierarchy;
	}

	[Fact]
	public void TheScreensLoadThenTheSplashThenTheTitleShow()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.Do("wait 1");
			Assert.NotNull(ScreenManager.Instance.UnlockWorldScreen);
			Assert.True(Shown(ScreenManager.Instance.SplashScreen));
			Assert.False(Shown(ScreenManager.Instance.WorldScreen));

			game.Do("wait 8");
			Assert.True(Shown(ScreenManager.Instance.TitleScreen));
			Assert.Null(GameObject.Find("GuiSplashScreen"));
		});
	}

	[Fact]
	public void PlayOnTheTitleShowsTheWorldMap()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.Do("wait 8", "click PlayButton", "wait 1");
			Assert.True(Shown(ScreenManager.Instance.WorldScreen));
			Assert.False(Shown(ScreenManager.Instance.TitleScreen));
		});
	}

	[Fact]
	public void AWorldALevelAndPlayStartLevelOneWithItsTutorial()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.PlayLevelOne();
			Assert.True(Shown(ScreenManager.Instance.GameScreen));
			Assert.Equal(0, ManagerMono.Instance.CurrentLevel);
			Assert.NotNull(GameObject.Find("GuiTutorialOverlayPanel(Clone)"));
			Assert.NotNull(ManagerMono.Tiles[3, 3].GetModel());
		});
	}

	[Fact]
	public void ATapRotatesATileAndADragOfMatchingTilesScores()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.PlayLevelOne();
			game.Do("click NextButton", "wait 1");
			TileRotations before = ManagerMono.Tiles[3, 3].GetConfig().rotation;
			game.Do("tap 3 3", "wait 1");
			Assert.NotEqual(before, ManagerMono.Tiles[3, 3].GetConfig().rotation);

			game.Do("tap 3 4", "wait 1", "drag 3 3 3 4", "wait 2");
			Assert.Equal(150, Player.Points);
		});
	}
}

/// <summary>The ends of a level, on a level one whose last move comes with the tutorial's first drag.</summary>
public class LevelEndTests
{
	const string TheOnlyMove = "click NextButton|wait 1|tap 3 3|wait 1|tap 3 4|wait 1|drag 3 3 3 4|wait 8";

	[Fact]
	public void ALevelEndsInSuccessWithStarsCoinsAndASaveThatANewStartKeeps()
	{
		Isolated.Run(() =>
		{
			string resources = GameRun.ResourcesWithLevelOne("leveltask|points|100|200|300", "tasktype|moves|1");
			var game = new GameRun(null, resources);
			game.PlayLevelOne();
			int coins = Player.Coins;
			game.Do(TheOnlyMove.Split('|'));
			Assert.True(ScreenManager.Instance.EndLevelSuccessScreen.GameObject.activeInHierarchy);
			Assert.Equal(1, Player.AllSavedLevelData[0].StarsEarned);
			Assert.Equal(coins + 1, Player.Coins);
			game.Quit();

			var again = new GameRun(game.SaveDir, resources);
			again.Do("wait 8");
			Assert.Equal(1, Player.AllSavedLevelData[0].StarsEarned);
			Assert.Equal(1, Player.AllSavedWorldData[0].StarsEarned);
			Assert.Equal(coins + 1, Player.Coins);
		});
	}

	[Fact]
	public void ALevelEndsInFailureAfterTheExtraMovesOfferAndCostsALife()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun(null, GameRun.ResourcesWithLevelOne("leveltask|points|1000|2000|3000", "tasktype|moves|1"));
			game.PlayLevelOne();
			game.Do(TheOnlyMove.Split('|'));
			Assert.True(ScreenManager.Instance.ExtraMovesScreen.GameObject.activeInHierarchy);

			game.Do("click EndLevelButton", "wait 3");
			Assert.True(ScreenManager.Instance.EndLevelFailedScreen.GameObject.activeInHierarchy);
			Assert.Equal(9, TimeManager.Instance.NumLives);
		});
	}
}
