/*
 * Drives the game end to end through GameRun, which starts it as the host does and sends the
 * host's text commands (wait, click, tap, drag, pause, resume). The tests then check screens,
 * board, score, coins, lives, inventory and saves through the game's statics. All but the last run
 * inside Isolated.Run, so each start gets a fresh application domain and fresh statics. Level
 * variants come from ResourcesWithLevel, which rewrites the level's Data lines from the second on
 * (task, then move limit) and, when given, its Layout. Most tests reach a level with PlayLevel and
 * spend the tutorial's move with DragTheTutorialsPair, so their own commands must come after those
 * steps.
 */
using UnityEngine;
using Xunit;

/// <summary>The game's jobs, each through the host's own start and commands.</summary>
public class GameJobTests
{
	static bool Shown(GuiScreen screen)
	{
		// The object is checked first so that a screen without an object counts as hidden instead
		// of throwing; being active in the hierarchy, not only active itself, is what counts as
		// shown.
		return screen.GameObject != null && screen.GameObject.activeInHierarchy;
	}

	[Fact]
	public void TheScreensLoadThenTheSplashThenTheTitleShow()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			// One wait after the start is enough for the screens to exist (the unlock screen is
			// made) while only the splash is shown.
			game.Do("wait 1");
			Assert.NotNull(ScreenManager.Instance.UnlockWorldScreen);
			Assert.True(Shown(ScreenManager.Instance.SplashScreen));
			Assert.False(Shown(ScreenManager.Instance.WorldScreen));

			// Eight more waits pass the splash: the title is shown and no object named
			// GuiSplashScreen can be found any longer.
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
			// These are the first steps of PlayLevel: eight waits to reach the title, then Play.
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
			// A device whose locale writes decimals with a comma.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			// The culture is set after the start and before the level is chosen, so the level's
			// numbers are read under it; had "0.1" been parsed as German, where the dot only
			// groups digits, each odd would read as 1 and the total checked below as 10.
			game.PlayLevel(1);
			Assert.True(Shown(ScreenManager.Instance.GameScreen));
			// CurrentLevel counts from zero: PlayLevel opens level 1 through LevelTile0, and it
			// reads 0 here.
			Assert.Equal(0, ManagerMono.Instance.CurrentLevel);
			Assert.NotNull(GameObject.Find("GuiTutorialOverlayPanel(Clone)"));
			// Cell 3,3, the first cell the tutorial taps, has a model once the level is on screen.
			Assert.NotNull(ManagerMono.Tiles[3, 3].GetModel());
			// The ten spawn odds of 0.1 add up to one.
			Assert.Equal(1f, ManagerMono.TileSpawnProbabilities[9], 4);
		});
	}

	[Fact]
	public void ATapRotatesATileAndADragOfMatchingTilesScores()
	{
		Isolated.Run(() =>
		{
			var game = new GameRun();
			game.PlayLevel(1);
			// The rotation is read after Next and its wait, so the comparison spans the tap alone.
			game.Do("click NextButton", "wait 1");
			TileRotations before = ManagerMono.Tiles[3, 3].GetConfig().rotation;
			game.Do("tap 3 3", "wait 1");
			Assert.NotEqual(before, ManagerMono.Tiles[3, 3].GetConfig().rotation);

			// The second tap and the drag are those of DragTheTutorialsPair, which make the pair
			// match and fuse; the wait of 0.3 is short, so the speeds are read while the new tiles
			// are still falling.
			game.Do("tap 3 4", "wait 1", "drag 3 3 3 4", "wait 0.3");
			// Under the generator, the tile spawned two cells away falls twice as fast as the one next to it.
			Assert.Equal(2f, ManagerMono.Tiles[3, 2].InternalFallSpeed);
			Assert.Equal(1f, ManagerMono.Tiles[3, 1].InternalFallSpeed);

			game.Do("wait 2");
			// 150 for the pair; tiles that land may fuse too and add theirs.
			Assert.True(Player.Points >= 150);
		});
	}
}

/// <summary>The ends of a level, on a level one whose last move comes with the tutorial's first drag.</summary>
public class LevelEndTests
{
	/// <summary>
	/// One star needs 1000 points and the level allows one move, so the tutorial's drag spends the
	/// last move; callers expect it to fall short of the goal, which brings the extra-moves offer.
	/// </summary>
	static GameRun LevelOneLostToItsOneMove()
	{
		var game = new GameRun(null, GameRun.ResourcesWithLevel(1, new[] { "leveltask|points|1000|2000|3000", "tasktype|moves|1" }));
		game.PlayLevel(1);
		game.DragTheTutorialsPair();
		return game;
	}

	[Fact]
	public void ALevelEndsInSuccessWithStarsCoinsAndASaveThatANewStartKeeps()
	{
		Isolated.Run(() =>
		{
			// The first star needs 100 points and the second 100000, so the pair's 150 or so earns
			// exactly one star.
			string resources = GameRun.ResourcesWithLevel(1, new[] { "leveltask|points|100|100000|200000", "tasktype|moves|1" });
			var game = new GameRun(null, resources);
			game.PlayLevel(1);
			// The coins are read after the level starts, so the single coin of the reward is the
			// only change the checks below allow.
			int coins = Player.Coins;
			game.DragTheTutorialsPair();
			Assert.True(ScreenManager.Instance.EndLevelSuccessScreen.GameObject.activeInHierarchy);
			Assert.Equal(1, Player.AllSavedLevelData[0].StarsEarned);
			Assert.Equal(coins + 1, Player.Coins);
			// This run ends before a second GameRun starts on the same save folder and resources;
			// after its eight waits to the title, the level's star, the world's star and the coins
			// must all have come back from the save.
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
			var game = LevelOneLostToItsOneMove();
			// The only move, spent below the goal, opens the extra-moves offer rather than the
			// failure screen.
			Assert.True(ScreenManager.Instance.ExtraMovesScreen.GameObject.activeInHierarchy);

			// Declining the offer ends the level: the failure screen shows and one life is gone,
			// leaving nine.
			game.Do("click EndLevelButton", "wait 3");
			Assert.True(ScreenManager.Instance.EndLevelFailedScreen.GameObject.activeInHierarchy);
			Assert.Equal(9, TimeManager.Instance.NumLives);
		});
	}

	[Fact]
	public void ARetryStartsTheLevelAgainWithItsMovesOnTheScreen()
	{
		Isolated.Run(() =>
		{
			var game = LevelOneLostToItsOneMove();
			// Retry after the failure restarts the level; the counter shows its single move again,
			// and lives fall to eight, one below the count after the failure alone.
			game.Do("click EndLevelButton", "wait 3", "click RetryButton", "wait 3");
			Assert.Equal("1", ScreenManager.Instance.GameScreen.Moves.text);
			Assert.Equal(8, TimeManager.Instance.NumLives);
		});
	}

	[Fact]
	public void TimePlayedBeforeAPauseIsNotCountedAgainAsTimeAway()
	{
		Isolated.Run(() =>
		{
			var game = LevelOneLostToItsOneMove();
			game.Do("click EndLevelButton", "wait 3", "wait 100");
			// The clock of this machine moved on as far as the game's, as it does when the game plays in real time.
			PlayerPrefs.SetString("TimeForLifeRegenBinary", System.DateTime.UtcNow.AddSeconds(-100).ToBinary().ToString());
			// The pref is a DateTime's ToBinary value written as text, set 100 seconds back just
			// before pause and resume; since those 100 seconds were already played, nine lives and
			// 28 minutes show they were not counted a second time.
			game.Do("pause", "resume", "wait 1");
			Assert.Equal(9, TimeManager.Instance.NumLives);
			Assert.Equal(28, TimeManager.Instance.MinutesLeft);
		});
	}
}

/// <summary>Rules that the level jobs rest on: extra moves, enemies' turns, the bonus for leftover moves, a tile's turn.</summary>
public class LevelRuleTests
{
	[Fact]
	public void ExtraMovesCostFiftyCoinsAndGiveSevenMoves()
	{
		Isolated.Run(() =>
		{
			// This is the same one-move level as LevelOneLostToItsOneMove, built inline so that
			// the coins can be read after the start and before the drag.
			var game = new GameRun(null, GameRun.ResourcesWithLevel(1, new[] { "leveltask|points|1000|2000|3000", "tasktype|moves|1" }));
			game.PlayLevel(1);
			int coins = Player.Coins;
			game.DragTheTutorialsPair();
			// Continue accepts the offer: moves go from 0 to 7 and coins drop by 50 from the count
			// read before the drag.
			game.Do("click ContinueButton", "wait 1");
			Assert.Equal(7, Player.MovesLeft);
			Assert.Equal(coins - 50, Player.Coins);
			Assert.False(ScreenManager.Instance.ExtraMovesScreen.GameObject.activeInHierarchy);
		});
	}

	[Fact]
	public void ABlackHoleTurnsANormalTileToBlackMatter()
	{
		Isolated.Run(() =>
		{
			// The layout has ten rows of seven: the generator row, then a black hole at column 0
			// of row 1, then eight plain rows; nine moves leave the level running after the
			// tutorial's drag.
			string layout = "G,G,G,G,G,G,G\nB,o,o,o,o,o,o\n" + string.Concat(System.Linq.Enumerable.Repeat("o,o,o,o,o,o,o\n", 8));
			var game = new GameRun(null, GameRun.ResourcesWithLevel(1, new[] { "leveltask|points|1000|2000|3000", "tasktype|moves|9" }, layout));
			game.PlayLevel(1);
			game.DragTheTutorialsPair();

			Tile target = null;
			// The loop keeps the last tile with black matter; any one will do, as long as its
			// model shows the effect.
			foreach (Tile tile in ManagerMono.Tiles)
				if (tile != null && tile.GetEffectStatus() == TileEffectStatus.BlackMatter)
					target = tile;
			Assert.NotNull(target);
			// Effects is a child of the tile's model, and its UISprite must show BlackMatter and
			// be enabled.
			UISprite effects = target.GetModel().transform.FindChild("Effects").GetComponent<UISprite>();
			Assert.Equal("BlackMatter", effects.spriteName);
			Assert.True(effects.enabled);
		});
	}

	[Fact]
	public void AnEnemyNextToTwoRemovedTilesOfTwoColoursIsKilledOnce()
	{
		Isolated.Run(() =>
		{
			// The generator row is y 0, the eight plain rows are y 1 to 8, and the last row is y
			// 9, with a black death at x 1 and a black hole at x 4.
			string layout = "G,G,G,G,G,G,G\n" + string.Concat(System.Linq.Enumerable.Repeat("o,o,o,o,o,o,o\n", 8)) + "o,D,o,o,B,o,o\n";
			var game = new GameRun(null, GameRun.ResourcesWithLevel(1, new[] { "leveltask|points|1000|2000|3000", "tasktype|moves|9" }, layout));
			game.PlayLevel(1);
			foreach (int x in new[] { 1, 4 })
			{
				// The cells on either side of each enemy stand in for the removed tiles; the right
				// one is given the left one's colours array itself, so both share one array.
				Tile left = ManagerMono.Tiles[x - 1, 9], right = ManagerMono.Tiles[x + 1, 9];
				right.GetConfig().colors = left.GetConfig().colors;
				int points = Player.Points;
				// The enemy check is called directly, without a drag; although both removed tiles
				// touch the enemy, points must rise by exactly one kill score for its kind and its
				// cell must be emptied.
				ManagerMono.CheckForEnemyBeingDestroyed(new System.Collections.Generic.List<Tile> { left, right });
				Assert.Equal(points + (x == 1 ? ManagerMono.ScoreForKillingBlackDeath : ManagerMono.ScoreForKillingBlackHole), Player.Points);
				Assert.Null(ManagerMono.Tiles[x, 9]);
			}
		});
	}

	[Fact]
	public void AGoalMetEarlyTurnsTheLeftoverMovesIntoPoints()
	{
		Isolated.Run(() =>
		{
			// The goal counts killed enemies and the level allows five moves; after the tutorial's
			// move and ten waits, success must show with moves at 0 and more points than the
			// pair's 150.
			var game = new GameRun(null, GameRun.ResourcesWithLevel(1, new[] { "leveltask|killenemies|10|20|30", "tasktype|moves|5" }));
			game.PlayLevel(1);
			game.DragTheTutorialsPair();
			game.Do("wait 10");
			Assert.True(ScreenManager.Instance.EndLevelSuccessScreen.GameObject.activeInHierarchy);
			Assert.True(Player.Points > 150);
			Assert.Equal(0, Player.MovesLeft);
		});
	}

	/// <summary>Level 3, whose start has no tutorial, from a save in which levels 1 and 2, those with tutorials, are done.</summary>
	static GameRun PlayLevelThree(string[] dataLines, string layout = null)
	{
		// The save folder is filled before the GameRun is started on it: levels 0 and 1 (the
		// game's levels 1 and 2) get one star each and are unlocked, and Save writes them to
		// PlayerPrefs.txt in that folder.
		EngineHost.DataPath = GameRun.NewFolder();
		for (int level = 0; level < 2; level++)
		{
			PlayerPrefs.SetInt("AllSavedLevelData" + level + "StarsEarned", 1);
			PlayerPrefs.SetInt("AllSavedLevelData" + level + "IsUnlocked", 1);
		}
		PlayerPrefs.Save();
		var game = new GameRun(EngineHost.DataPath, GameRun.ResourcesWithLevel(3, dataLines, layout));
		game.PlayLevel(3);
		return game;
	}

	[Fact]
	public void AChainOfFourFromTheSuperTileIsRemovedAndLeavesABomb()
	{
		Isolated.Run(() =>
		{
			// The layout has ten rows: the generator row, a plain row, the row with the super tile
			// at x 3, y 2, then seven plain rows.
			string layout = "G,G,G,G,G,G,G\no,o,o,o,o,o,o\no,o,o,S,o,o,o\n" + string.Concat(System.Linq.Enumerable.Repeat("o,o,o,o,o,o,o\n", 7));
			var game = PlayLevelThree(new[] { "leveltask|points|100000|200000|300000", "tasktype|moves|9" }, layout);
			// Below the super tile, three upright tiles with the same two colours, which link in a column.
			for (int y = 3; y < 6; y++)
			{
				// Each of the three tiles gets the same colour ids in the same order and the same
				// rotation.
				ManagerMono.Tiles[3, y].GetConfig().colors = new[] { new TileColor(-1), new TileColor(0), new TileColor(-1), new TileColor(1) };
				ManagerMono.Tiles[3, y].GetConfig().rotation = TileRotations.Up;
			}
			// The board's patterns are checked again after the colours and rotations were set by
			// hand and before the drag uses them.
			ManagerMono.CheckAllTilesForPatterns();
			// The drag runs from the super tile down column 3 through rows 3, 4 and 5, four tiles
			// in all.
			game.Do("drag 3 2 3 3 3 4 3 5", "wait 3");
			bool bomb = false;
			foreach (Tile tile in ManagerMono.Tiles)
			{
				// No super tile may be left anywhere, and at least one bomb remover must be.
				Assert.False(tile != null && tile.IsSuperTile());
				bomb |= tile != null && tile.GetConfig().type == TileTypes.BombRemover;
			}
			Assert.True(bomb);
		});
	}

	[Fact]
	public void APowerupIsInUseOnlyUntilItIsSpentOrTheLevelRestarts()
	{
		Isolated.Run(() =>
		{
			var game = PlayLevelThree(new[] { "leveltask|points|100000|200000|300000", "tasktype|moves|9" });
			// Both amounts are read before any use; item 16 is the thunder and item 0 the colour
			// changer.
			int thunders = Player.Inventory.GetItems()[16].GetAmount(), changers = Player.Inventory.GetItems()[0].GetAmount();
			// Each use picks the item's button and then taps a cell; the two uses, at 1 5 and 5 5,
			// must cost two thunders and leave a thunder tile at 5 5.
			game.Do("click GameInventoryItem16/Button", "wait 1", "tap 1 5", "wait 2");
			game.Do("click GameInventoryItem16/Button", "wait 1", "tap 5 5", "wait 2");
			Assert.Equal(thunders - 2, Player.Inventory.GetItems()[16].GetAmount());
			Assert.Equal(TileTypes.Thunder, ManagerMono.Tiles[5, 5].GetConfig().type);

			// A colour changer chosen, then the level restarted: the next two taps turn a tile.
			game.Do("click GameInventoryItem0/Button", "wait 1", "click SettingsButton", "wait 1", "click RestartLevelButton", "wait 3");
			// These are the two taps on 1 5 after the restart; an unchanged changer count and nine
			// moves show that the choice was dropped and the level started afresh.
			game.Do("tap 1 5", "wait 1", "tap 1 5", "wait 1");
			Assert.Equal(changers, Player.Inventory.GetItems()[0].GetAmount());
			Assert.Equal(9, Player.MovesLeft);
		});
	}

	[Fact]
	public void AStopTimeUsedAsTheLastMoveIsSpent()
	{
		Isolated.Run(() =>
		{
			// Level 3 has one move.
			var game = PlayLevelThree(new[] { "leveltask|points|100000|200000|300000", "tasktype|moves|1" });
			// The stop time's amount is read before use; UsePowerupYesButton confirms it, and with
			// the level's single move it must be spent and the extra-moves offer must follow.
			int amount = Player.Inventory.GetItems()[18].GetAmount();
			game.Do("click GameInventoryItem18/Button", "wait 1", "click UsePowerupYesButton", "wait 3");
			Assert.Equal(amount - 1, Player.Inventory.GetItems()[18].GetAmount());
			Assert.True(ScreenManager.Instance.ExtraMovesScreen.GameObject.activeInHierarchy);
		});
	}

	[Fact]
	public void TurningATileClockwiseMovesEachColourToTheNextSide()
	{
		// No game is started here: the TileConfig is built and turned directly, so Isolated.Run is
		// not needed.
		var colors = new[] { new TileColor(0), new TileColor(1), new TileColor(2), new TileColor(3) };
		var config = new TileConfig(TileTypes.Normal, TileRotations.Left, colors);

		// Starting from Left with ids 0,1,2,3, a clockwise turn gives Up and 3,0,1,2, each colour
		// one place on and the last wrapping to the front; turning back restores both.
		config.RotateColorArray(true);
		Assert.Equal(TileRotations.Up, config.rotation);
		Assert.Equal(new[] { 3, 0, 1, 2 }, System.Array.ConvertAll(config.colors, c => c.id));

		config.RotateColorArray(false);
		Assert.Equal(TileRotations.Left, config.rotation);
		Assert.Equal(new[] { 0, 1, 2, 3 }, System.Array.ConvertAll(config.colors, c => c.id));
	}
}
