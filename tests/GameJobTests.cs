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
		var game = new GameRun();
		game.Do("wait 1");
		Assert.NotNull(ScreenManager.Instance.UnlockWorldScreen);
		Assert.True(Shown(ScreenManager.Instance.SplashScreen));
		Assert.False(Shown(ScreenManager.Instance.WorldScreen));

		game.Do("wait 8");
		Assert.True(Shown(ScreenManager.Instance.TitleScreen));
		Assert.Null(GameObject.Find("GuiSplashScreen"));
	}

	[Fact]
	public void PlayOnTheTitleShowsTheWorldMap()
	{
		var game = new GameRun();
		game.Do("wait 8", "click PlayButton", "wait 1");
		Assert.True(Shown(ScreenManager.Instance.WorldScreen));
		Assert.False(Shown(ScreenManager.Instance.TitleScreen));
	}

	[Fact]
	public void AWorldALevelAndPlayStartLevelOneWithItsTutorial()
	{
		var game = new GameRun();
		game.PlayLevelOne();
		Assert.True(Shown(ScreenManager.Instance.GameScreen));
		Assert.Equal(0, ManagerMono.Instance.CurrentLevel);
		Assert.NotNull(GameObject.Find("GuiTutorialOverlayPanel(Clone)"));
		Assert.NotNull(ManagerMono.Tiles[3, 3].GetModel());
	}

	[Fact]
	public void ATapRotatesATileAndADragOfMatchingTilesScores()
	{
		var game = new GameRun();
		game.PlayLevelOne();
		game.Do("click NextButton", "wait 1");
		TileRotations before = ManagerMono.Tiles[3, 3].GetConfig().rotation;
		game.Do("tap 3 3", "wait 1");
		Assert.NotEqual(before, ManagerMono.Tiles[3, 3].GetConfig().rotation);

		game.Do("tap 3 4", "wait 1", "drag 3 3 3 4", "wait 2");
		Assert.Equal(150, Player.Points);
	}
}
