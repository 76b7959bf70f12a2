/*
 * Runs the board game loop for a tile-matching level as one scene component. It reads level task
 * files and layout files from Resources, builds the Tiles grid, counts down moves or seconds,
 * applies powerups, and decides between success, an extra moves offer and failure. The board, the
 * play-mode gate and two counted busy guards are static, so tiles and screens call static methods,
 * which start coroutines on Instance. After a removal, RemoveTilesCo waits, makes tiles fall and
 * match, then runs enemy effects or a no-moves check before reopening input. LoadLevelData must
 * run before LoadLevelTiles, and progress, coins and powerup counts persist in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Awake stores the component in Instance, and every static method that starts a coroutine goes
/// through Instance, so none of them may be called before this component has woken.
/// </summary>
public class ManagerMono : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake and used by static members to start coroutines and to reach instance
    /// fields such as the textures and the camera.
    /// </summary>
    public static ManagerMono Instance;
    public static UIAtlas GameAtlas;

    public static int CurrentAvailableWorlds = 4;
    /// <summary>
    /// NumberOfWorlds sizes Player.AllSavedWorldData, and NumberOfLevels sizes
    /// Player.AllSavedLevelData and sets how many Data files are read, Data1 through Data100.
    /// </summary>
    public static int NumberOfWorlds = 10;
    public static int NumberOfLevels = 100;
    /// <summary>
    /// Coin prices checked against Player.Coins in BuyExtraMoves and BuyExtraLives; when the player
    /// has fewer coins, the coin pack purchase starts instead of the item being granted.
    /// </summary>
    private const int COST_FOR_EXTRA_MOVES = 50;
    private const int COST_FOR_EXTRA_LIVES = 50;
    /// <summary>
    /// Static input gate: RemoveTilesCo clears it while a removal resolves, StartTimedLevelCo keeps
    /// it off during the countdown, and CanTouchTiles returns false while it is false.
    /// </summary>
    public static bool IsPlayMode;
    /// <summary>
    /// Set by BeginPlayingLevel and cleared by RemoveLevelObjectCo; the clock in HandleTimedLevels
    /// and the life penalty in OnApplicationQuit act only while it is true.
    /// </summary>
    public bool IsInALevel;
    /// <summary>
    /// Color id pairs for the ten destroyer powerups: ActivatedPowerup maps powerup id n in 5..14
    /// to entry n - 5, so powerup 7 reads entry 2, (0, 3), and DoDestroyerEffect takes tiles whose
    /// opposite halves carry colors 0 and 3.
    /// </summary>
    public static Vector2[] PowerupDestroyerValues = new Vector2[] {
            new Vector2(0, 1),
            new Vector2(0, 2),
            new Vector2(0, 3),
            new Vector2(0, 4),
            new Vector2(1, 2),
            new Vector2(1, 3),
            new Vector2(1, 4),
            new Vector2(2, 3),
            new Vector2(2, 4),
            new Vector2(3, 4) 
        };
    /// <summary>
    /// Number of powerup ids, 0 through 18; LoadPlayersInventoryItems reads one SavedInventory key
    /// per id and indexes the inventory items with it, so the inventory must hold at least this
    /// many items.
    /// </summary>
    public static int PowerupTypesCount = 19;


    /// <summary>
    /// Point values for board events; DoDestroyerEffect passes ScoreForDestroyerRemovingTile, so
    /// each tile a destroyer powerup removes is worth 25 points.
    /// </summary>
    public static int ScoreForSameColorTileFuse = 75;
    public static readonly int ScoreForDifferentColorTileFuse = 50;
    public static readonly int ScoreForWildOneRemovingTile = 50;
    public static readonly int ScoreForColorChangerRemovingTile = 50;
    public static readonly int ScoreForDestroyerRemovingTile = 25;
    public static readonly int ScoreForKillingWildOne = 500;
    public static readonly int ScoreForKillingBlackDeath = 40;
    public static readonly int ScoreForKillingBlackHole = 75;
    public static readonly int ScoreForKillingLeech = 2000;
    public static readonly int ScoreForKillingFrostTile = 50;
    public static readonly int ScoreForKillingTheVintage = 210;
    public static readonly int ScoreForFusingSuperTile = 5000;
    public static readonly int ScoreForBreakingLayerOfFrost = 15;
    public static readonly int ScoreForBreakingBlackMatter = 10;
    public static readonly int ScoreForUsingThunderShoot = 120;
    public static readonly int ScoreForUsingThunder = 150;

    
    /// <summary>
    /// Number of rows at the start of the array, here row 0, that are not play cells; the touch,
    /// highlight, pattern, move, enemy and goal scans start at this row, and the layout shuffle
    /// leaves the matching row in place.
    /// </summary>
    public static int ExtraTilesAboveCount = 1;

    /// <summary>
    /// Chooses how a tile touch is treated: ChangerSelectTile and PlacingThunder while a
    /// tile-targeting powerup waits for a cell, ActivatingPowerup while the confirm panel is shown,
    /// Normal otherwise.
    /// </summary>
    public static InGameStates InGameState = InGameStates.Normal;


    /// <summary>
    /// Filled one level per frame by InitialiseAllLevelDataCo; the list index is the zero-based
    /// level, while the LevelData number and the Data file suffix are one higher.
    /// </summary>
    public static List<LevelData> AllLevelData = new List<LevelData>();


    /// <summary>
    /// Textures loaded in LoadPrefabsFromResources; ThunderTileTex is also the particle texture
    /// used by CreateThunderPlacedEffectAtPos.
    /// </summary>
    public Texture ThunderTileTex;
    public Texture ThunderShootTileTex;
    public Texture ThunderTex;
    public Texture ThunderShootTex;
    public Texture WildOneTrailTex;


    // LEVELDATA

    public static int LevelDataLinesCounts = 24;

    /// <summary>
    /// Cumulative spawn weights built by LoadLevelData; entry k holds the sum of the first k + 1
    /// spawn values read from the level file.
    /// </summary>
    public static float[] TileSpawnProbabilities;
    /// <summary>
    /// Board indexed [column, row]; LoadLevelData sizes it 7 by 10, row 0 comes from the first line
    /// of the layout file, and a cell may hold a wall, NoTile or generator as well as a playable
    /// tile.
    /// </summary>
    public static Tile[,] Tiles;
    /// <summary>
    /// World position of every cell, filled in LoadLevelTiles; OverrideTile and the effect helpers
    /// place new objects at these stored points instead of reading a model's current position.
    /// </summary>
    public static Vector3[,] TileWorldPositions;

    /// <summary>
    /// Tile picked by the first tap of a color changer powerup; a second tap on the same cell
    /// applies the change, while a tap elsewhere moves the selection.
    /// </summary>
    private Tile _selectedTileForChanger;
    /// <summary>
    /// Powerup id currently chosen, or -1 for none; it also indexes Player.Inventory items, so
    /// every path that spends or cancels a powerup resets it to -1.
    /// </summary>
    private int _currentPowerupNumberInUse = -1;

    /// <summary>
    /// Main camera cached in Awake, used to turn the touch position into a world point for the
    /// changer powerup.
    /// </summary>
    private Camera _myCamera;

    /// <summary>
    /// Keeps TilesDoneFallingCo from running twice when several removals finish while tiles are
    /// still falling.
    /// </summary>
    private static bool _tilesDoneFallingCoIsRunning = false;
    /// <summary>
    /// Set when EndLevel starts and cleared by BeginPlayingLevel or BuyExtraMoves; while true,
    /// removal follow-ups, the clock and the quit penalty do nothing.
    /// </summary>
    public static bool LevelHasEnded = false;

    /// <summary>
    /// Zero-based world index: it selects the saved world entry and the block of 25 levels summed
    /// in SaveWorldData.
    /// </summary>
    public int CurrentWorld = 0;
    /// <summary>
    /// Zero-based index into AllLevelData and Player.AllSavedLevelData, set by LoadLevelData.
    /// </summary>
    public int CurrentLevel = 0;

    /// <summary>
    /// Found by child name in the screen hierarchy by AssignGridObjects, which must run before any
    /// inventory grid is filled.
    /// </summary>
    public UIGrid GameInventoryGrid;
    public UIGrid ObjectivesInventoryGrid;

    public UIScrollView GameInventoryScrollview;
    public UIScrollView ObjectivesInventoryScrollview;

    /// <summary>
    /// Item prefabs cloned into the objectives and in-game grids; loaded in
    /// LoadPrefabsFromResources.
    /// </summary>
    private GameObject _objectivesInventoryItemPrefab;
    private GameObject _gameInventoryItemPrefab;
    /// <summary>
    /// Written by EnableScrolling and exposed read-only through IsScrollingEnabled.
    /// </summary>
    private bool isScrollingEnabled;

    public bool IsScrollingEnabled { get { return isScrollingEnabled; } }

    public GameObject currentLevelObject { get { return _currentLevelObject; } }

    /// <summary>
    /// Prefabs and atlas shared by static helpers; LoadPrefabsFromResources fills PrefabTile,
    /// PlacePowerupEffectPrefab, WildOneEffectPrefab and EndLevelBonusLaserPrefab during Awake.
    /// </summary>
    public static GameObject PrefabTile;
    public static GameObject PlacePowerupEffectPrefab;
    public static GameObject DoublePointsEffectPrefab;
    public static GameObject ThunderPrefab;
    public static GameObject ThunderShootPrefab;
    public static GameObject WildOneEffectPrefab;
    public static GameObject EndLevelBonusLaserPrefab;


    /// <summary>
    /// Data of the level now loaded; LoadLevelData points it at AllLevelData[levelNumber], so that
    /// entry must already exist.
    /// </summary>
    public LevelData currentLevelData;
    private GameObject _currentLevelObject;

    /// <summary>
    /// Taken from the same GameObject in Awake; spawns the floating score labels.
    /// </summary>
    public static PoolManagerMono PoolManager;
    /// <summary>
    /// True from the end of the Ready, Set, Go countdown until time runs out; HandleTimedLevels
    /// counts down only while it is true.
    /// </summary>
    private bool _timedLevelHasBegun;
    /// <summary>
    /// Set for the length of StopTimeEffectCo so HandleTimedLevels skips the countdown.
    /// </summary>
    private bool _isTimeStopped;



    /// <summary>
    /// True while any WaitForEffect wait is pending; several coroutines poll it before acting on
    /// the board.
    /// </summary>
    private static bool _somethingIsDoingAnEffect = false;
    
    /// <summary>
    /// The same guard for WaitForFalling, read through TilesAreFalling.
    /// </summary>
    private static bool _somethingIsFalling = false;

    /// <summary>
    /// Ids of pending waits; each guard flag is cleared only when its set becomes empty.
    /// </summary>
    private static HashSet<Guid> _effectsInAction = new HashSet<Guid>();
    private static HashSet<Guid> _fallingInAction = new HashSet<Guid>();

    /// <summary>
    /// Marks the board busy for delay seconds. Overlapping calls each add their own Guid, so the
    /// flag stays set until the last one ends: calls of 1.6 s at time 0 and 0.5 s at time 1 keep it
    /// set until 1.6, not until 1.5.
    /// </summary>
    public static void WaitForEffect(float delay) {
        _somethingIsDoingAnEffect = true;
        Guid id = Guid.NewGuid();
        _effectsInAction.Add(id);
        Instance.StartCoroutine(WaitForEffectCo(delay, id));
    }

    private static IEnumerator WaitForEffectCo(float delay, Guid id) {
        yield return new WaitForSeconds(delay);
        // Removing only this call's id lets an earlier, shorter wait finish without clearing a
        // longer one still pending.
        _effectsInAction.Remove(id);
        if (_effectsInAction.Count == 0) {
            _somethingIsDoingAnEffect = false;
        }
    }

    /// <summary>
    /// Counted guard like WaitForEffect, with a fixed half second per call, for tiles that have
    /// started to fall; TilesAreFalling reports it.
    /// </summary>
    public static void WaitForFalling() {
        _somethingIsFalling = true;
        Guid id = Guid.NewGuid();
        _fallingInAction.Add(id);
        Instance.StartCoroutine(WaitForFallingCo(id));
    }

    private static IEnumerator WaitForFallingCo(Guid id) {
        yield return new WaitForSeconds(0.5f);
        _fallingInAction.Remove(id);
        if (_fallingInAction.Count == 0) {
            _somethingIsFalling = false;
        }
    }

    /// <summary>
    /// Returns false outside play mode or while either guard is set; otherwise scans the play rows,
    /// ignoring None and Generator cells, and returns false when it meets a tile that is falling,
    /// flagged as falling by the manager, or running an effect.
    /// </summary>
    public static bool CanTouchTiles() {
        bool canTouch = true;

        if (!IsPlayMode || _somethingIsDoingAnEffect || _somethingIsFalling) {
            return false;
        }

        for (int i = 0; i < Tile.MaxCount.x; i++) {
            for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {

                if (Tiles[i, j] != null) {
                    if (Tiles[i, j].GetConfig().type != TileTypes.None && Tiles[i, j].GetConfig().type != TileTypes.Generator) {
                        if (Tiles[i, j].IsFalling || Tiles[i, j].IsFallingAccordingToManager || Tiles[i, j].IsDoingEffect) {
                            canTouch = false;
                            break;
                        }
                    }
                }
            }
        }
        return canTouch;
    }

    public static bool TilesAreFalling() {
        return _somethingIsFalling;
    }

    /// <summary>
    /// With a positive delay the function runs after that many seconds; with zero or less it runs
    /// inside this call, because the coroutine reaches it before any yield. A null function is
    /// skipped.
    /// </summary>
    public static void ExecuteDelayedFunction(float delay, Action function) {
        Instance.StartCoroutine(ExecuteDelayedFunctionCo(delay, function));
    }

    public void ShakeCamera() {
        StartCoroutine(ShakeCameraCo());
    }

    /// <summary>
    /// Moves the UI camera over six physics steps by +(6, 4), then -(6, 1.6) twice, +(6, 2.4) twice
    /// and -(6, 5.6); the x moves sum to 0 and the y moves to 4 - 3.2 + 4.8 - 5.6 = 0, so the
    /// camera ends where it started.
    /// </summary>
    private IEnumerator ShakeCameraCo() {
        for (int i = 0; i < 1; i++) {
            UICamera.mainCamera.transform.localPosition += new Vector3(6, 4, 0);
            yield return new WaitForFixedUpdate();
        }

        for (int i = 0; i < 2; i++) {
            UICamera.mainCamera.transform.localPosition -= new Vector3(6, 1.6f, 0);
            yield return new WaitForFixedUpdate();
        }

        for (int i = 0; i < 2; i++) {
            UICamera.mainCamera.transform.localPosition += new Vector3(6, 2.4f, 0);
            yield return new WaitForFixedUpdate();
        }

        for (int i = 0; i < 1; i++) {
            UICamera.mainCamera.transform.localPosition -= new Vector3(6, 5.6f, 0);
            yield return new WaitForFixedUpdate();
        }
    }

    private static IEnumerator ExecuteDelayedFunctionCo(float delay, Action function) {
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }
        if (function != null) {
            function();
        }
    }

    /// <summary>
    /// Replaces a cell with a NormalTile of the given orientation and two colors, reusing the
    /// cell's stored world position and the current model's x scale so the new tile keeps the size
    /// shown on screen.
    /// </summary>
    public static void OverrideTile(TileTypes tileType, GridPosition position, int orientation, int color1, int color2) {

        Vector3 worldPosition = TileWorldPositions[position.x, position.y];
        // The scale is read before Remove so it comes from the old model while that model still
        // exists.
        float originalScale = Tiles[position.x, position.y].GetModel().transform.localScale.x;

        if (Tiles[position.x, position.y] != null) {
            Tiles[position.x, position.y].Remove();
        }

        Tiles[position.x, position.y] = new NormalTile(worldPosition, Quaternion.identity, originalScale, position, orientation, color1, color2);


    }

    /// <summary>
    /// Replaces a cell with a special tile sized like the one it replaces; the switch builds a
    /// ThunderTile or a BlackDeathTile.
    /// </summary>
    public static void OverrideTile(TileTypes tileType, GridPosition position) {

        Vector3 worldPosition = TileWorldPositions[position.x, position.y];
        float originalScale = Tiles[position.x, position.y].GetModel().transform.localScale.x;

        if (Tiles[position.x, position.y] != null) {
            Tiles[position.x, position.y].Remove();
        }

        switch (tileType) {
            case TileTypes.Thunder:
                Tiles[position.x, position.y] = new ThunderTile(worldPosition, Quaternion.identity, originalScale, position);
                break;
            case TileTypes.BlackDeath:
                Tiles[position.x, position.y] = new BlackDeathTile(worldPosition, Quaternion.identity, originalScale, position);
                break;
        }
    }

    /// <summary>
    /// Replaces a cell with a BombRemoverTile carrying two color ids; FinishedLevelBonusCo passes
    /// two different ids from 0 to 4.
    /// </summary>
    public static void OverrideTileWithBomb(GridPosition position, int color1, int color2) {

        Vector3 worldPosition = TileWorldPositions[position.x, position.y];
        float originalScale = Tiles[position.x, position.y].GetModel().transform.localScale.x;

        if (Tiles[position.x, position.y] != null) {
            Tiles[position.x, position.y].Remove();
        }

        Tiles[position.x, position.y] = new BombRemoverTile(worldPosition, Quaternion.identity, originalScale, position, color1, color2);

    }

    /// <summary>
    /// Replaces a cell with a ThunderShootTile aimed along direction; FinishedLevelBonusCo passes
    /// one of the four axis unit vectors.
    /// </summary>
    public static void OverrideTileWithThunderShoot(GridPosition position, Vector2 direction) {

        Vector3 worldPosition = TileWorldPositions[position.x, position.y];
        float originalScale = Tiles[position.x, position.y].GetModel().transform.localScale.x;

        if (Tiles[position.x, position.y] != null) {
            Tiles[position.x, position.y].Remove();
        }

        Tiles[position.x, position.y] = new ThunderShootTile(worldPosition, Quaternion.identity, originalScale, position, direction);
    }

    public void EnableScrolling(bool state) {
        isScrollingEnabled = state;
    }

    /// <summary>
    /// Refreshes the coin labels on the store, more lives and extra moves screens; call after any
    /// coin change those screens show.
    /// </summary>
    public void UpdateAllCoinLabels() {
        ScreenManager.Instance.StoreScreen.UpdateCoins();
        ScreenManager.Instance.MoreLivesScreen.UpdateCoins();
        ScreenManager.Instance.ExtraMovesScreen.UpdateCoins();
    }

    /// <summary>
    /// Plays the sound and a particle burst at lastTile, textured with that tile's sprite, then
    /// marks every normal tile on the board whose color pair matches color1 and color2, in either
    /// order, as worth double points.
    /// </summary>
    public void ActivateDoublePoints(Tile lastTile, int color1, int color2) {
        AudioManagerMono.Instance.PlayActivateDoublePoints();
        var effect = Instantiate(Resources.Load("Prefabs/Particles/ActivateDoublePointsEffect"), TileWorldPositions[lastTile.GetPosition().x, lastTile.GetPosition().y], Quaternion.identity) as GameObject;
        effect.renderer.material.mainTexture = (Texture)Resources.Load("Sources/NewSources/GameTiles/" + lastTile.GetSprite().spriteName);

        for (int j = Tile.MaxCount.y - 1; j >= 0; j--) {
            for (int i = 0; i < Tile.MaxCount.x; i++) {

                // Only normal tiles can gain double points; unlike the play-row scans, this loop
                // includes row 0.
                if (Tiles[i, j] != null && Tiles[i, j].GetConfig().type == TileTypes.Normal) {

                    // A tile's pair is colors 0 and 2 when colors[0] has an id, and colors 1 and 3
                    // when colors[0].id is -1; with color1 = 2 and color2 = 4, a tile with
                    // colors[3] = 2 and colors[1] = 4 matches through the second test of the else
                    // branch.
                    if (Tiles[i, j].GetConfig().colors[0].id != -1) {
                        if (Tiles[i, j].GetConfig().colors[0].id == color1 && Tiles[i, j].GetConfig().colors[2].id == color2) {
                            Tiles[i, j].MakeWorthDoublePoints();
                        }
                        else if (Tiles[i, j].GetConfig().colors[2].id == color1 && Tiles[i, j].GetConfig().colors[0].id == color2) {
                            Tiles[i, j].MakeWorthDoublePoints();
                        }
                    }
                    else {

                        if (Tiles[i, j].GetConfig().colors[1].id == color1 && Tiles[i, j].GetConfig().colors[3].id == color2) {
                            Tiles[i, j].MakeWorthDoublePoints();
                        }
                        else if (Tiles[i, j].GetConfig().colors[3].id == color1 && Tiles[i, j].GetConfig().colors[1].id == color2) {
                            Tiles[i, j].MakeWorthDoublePoints();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sound only for normal tiles.
    /// </summary>
    private static void PlayRemoveTileSound(Tile tile) {
        if (tile.GetConfig().type == TileTypes.Normal) {
            AudioManagerMono.Instance.PlayRemoveTileSound();
        }
    }

    /// <summary>
    /// Schedules a praise prompt chosen by how many tiles went, after delay seconds, 0.8 by
    /// default.
    /// </summary>
    public static void ShowPromptForTilesRemoved(int tilesRemoved, float delay = 0.8f) {
        Instance.StartCoroutine(ShowPromptForTilesRemovedCo(tilesRemoved, delay));
    }

    private static IEnumerator ShowPromptForTilesRemovedCo(int tilesRemoved, float delay) {
        yield return new WaitForSeconds(delay);
        // More than 8 tiles gives ColorAwesome, 7 or 8 gives HueWee, 5 or 6 gives Tintastic, and 4
        // or fewer show nothing; 7 tiles, for example, fail the first test and pass the second.
        if (tilesRemoved > 8) {
            PromptManagerMono.Instance.CreatePromptFromPath("Prefabs/Prompts/ColorAwesome", PromptManagerMono.PromptType.ColorAwesome);
        }
        else if (tilesRemoved > 6) {
            PromptManagerMono.Instance.CreatePromptFromPath("Prefabs/Prompts/HueWee", PromptManagerMono.PromptType.HueWee);
        }
        else if (tilesRemoved > 4) {
            PromptManagerMono.Instance.CreatePromptFromPath("Prefabs/Prompts/Tintastic", PromptManagerMono.PromptType.Tintastic);
        }
    }

    /// <summary>
    /// Removes the destroyer's tiles at once, without the input lock or delay of RemoveTilesCo,
    /// giving addScore points at each tile's cell when addScore is positive, then settles the
    /// board.
    /// </summary>
    public static void RemoveTilesFromDestroyer(List<Tile> tiles, int addScore = 0) {
        ShowPromptForTilesRemoved(tiles.Count);
        for (int i = 0; i < tiles.Count; i++) {
            if (addScore > 0) {
                Player.AddPoints(addScore, true, TileWorldPositions[tiles[i].GetPosition().x, tiles[i].GetPosition().y]);
            }
            // The removal goes through whatever tile Tiles now holds at that position, so the list
            // must contain tiles still on the board.
            Tiles[tiles[i].GetPosition().x, tiles[i].GetPosition().y].Remove(true);
        }
        // Also runs the pattern check, so matches made by the falling tiles are found in the same
        // step.
        CheckAllTilesForFalling();
        return;
    }

    /// <summary>
    /// Starts the normal removal sequence; see RemoveTilesCo for the order of steps and for how the
    /// list is changed.
    /// </summary>
    public static void RemoveTiles(List<Tile> tiles, float fallingDelay = 0.25f, bool removeEndTile = true, int index = -1) {
        Instance.StartCoroutine(RemoveTilesCo(tiles, fallingDelay, removeEndTile, index));
    }

    /// <summary>
    /// Locks input, counts the removed tiles for the prompt and the enemy checks, takes the tiles
    /// off the board, waits fallingDelay, makes tiles fall, and then either waits for falling to
    /// end or resolves the turn at once.
    /// </summary>
    public static IEnumerator RemoveTilesCo(List<Tile> tiles, float fallingDelay, bool removeEndTile, int index) {

        IsPlayMode = false;

        AudioManagerMono.Instance.PlayRemoveTileSound();

        // The prompt and the enemy check see the full list, end tile included, because the end
        // tile is dropped only afterwards.
        ShowPromptForTilesRemoved(tiles.Count);

        CheckForEnemyBeingDestroyed(tiles);

        // Changes the caller's list: with removeEndTile false, the last entry is dropped when
        // index is -1, otherwise the entry at index, and that tile stays on the board.
        if (!removeEndTile) {
            if (index == -1) {
                tiles.RemoveAt(tiles.Count - 1);
            }
            else {
                tiles.RemoveAt(index);
            }
        }

        for (int i = 0; i < tiles.Count; i++ ) {
            // Cells already emptied by an earlier step are skipped.
            if (Tiles[tiles[i].GetPosition().x, tiles[i].GetPosition().y] != null) {
                Tiles[tiles[i].GetPosition().x, tiles[i].GetPosition().y].Remove(true);
            }
        }

        yield return new WaitForSeconds(fallingDelay);
        CheckAllTilesForFalling();
        // One physics step lets tiles that began to fall call WaitForFalling before the guard is
        // read.
        yield return new WaitForFixedUpdate();
        // While tiles fall, a single TilesDoneFallingCo finishes the turn later; otherwise the
        // turn is finished here, unless the level has already ended.
        if (TilesAreFalling()) {
            if (!_tilesDoneFallingCoIsRunning) {
                Instance.StartCoroutine(TilesDoneFallingCo());
            }
        }
        else {
            if (!LevelHasEnded) {
                // A turn with a player action runs enemy and tile effects, which reopen play mode
                // themselves; otherwise only the no-moves check starts and play mode returns here.
                if (Player.DidAction) {
                    CheckForTileEffects();
                    Player.DidAction = false;
                }
                else {
                    Instance.StartCoroutine(CheckForNoMovesLeftCo());
                    IsPlayMode = true;
                }
            }
        }
    }

    /// <summary>
    /// Polls every physics step until the falling guard clears, then finishes the turn the same way
    /// RemoveTilesCo does when nothing fell; the running flag stays set for the whole wait.
    /// </summary>
    private static IEnumerator TilesDoneFallingCo() {
        _tilesDoneFallingCoIsRunning = true;
        while (TilesAreFalling()) {
            yield return new WaitForFixedUpdate();
        }
        if (!LevelHasEnded) {
            if (Player.DidAction) {
                CheckForTileEffects();
                Player.DidAction = false;
            }
            else {
                Instance.StartCoroutine(CheckForNoMovesLeftCo());
                IsPlayMode = true;
            }
        }
        _tilesDoneFallingCoIsRunning = false;
    }

    /// <summary>
    /// Spawns the placement particle at the tile's cell, textured with its sprite and set to follow
    /// the tile model as it moves.
    /// </summary>
    public static void CreatePowerupPlacedEffectAtPos(Tile tile) {
        var effect = Instantiate(PlacePowerupEffectPrefab, TileWorldPositions[tile.GetPosition().x, tile.GetPosition().y], Quaternion.identity) as GameObject;
        effect.renderer.material.shader = Shader.Find("Mobile/Particles/Additive");
        effect.renderer.material.mainTexture = (Texture)Resources.Load("Sources/NewSources/GameTiles/" + tile.GetSprite().spriteName);
        effect.GetComponent<PlacePowerupEffectMono>().TransformToFollow = tile.GetModel().transform;
    }

    public void EnemyGotHit(UISprite sprite) {
        StartCoroutine(EnemyGotHitCo(sprite));
    }

    /// <summary>
    /// Plays a sound and pulses the sprite: three steps of +0.08 then six of -0.04, a net change of
    /// 0.24 - 0.24 = 0, skipping any step where the sprite has been destroyed.
    /// </summary>
    private IEnumerator EnemyGotHitCo(UISprite sprite) {
        AudioManagerMono.Instance.PlayBlackHoleSpawn();
        for (int i = 0; i < 3; i++) {
            if (sprite != null) {
                sprite.transform.localScale += new Vector3(0.08f, 0.08f, 0);
            }
            yield return new WaitForFixedUpdate();
        }

        for (int i = 0; i < 6; i++) {
            if (sprite != null) {
                sprite.transform.localScale -= new Vector3(0.04f, 0.04f, 0);
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Same placement particle as above with the thunder texture, left at the cell instead of
    /// following a model.
    /// </summary>
    public static void CreateThunderPlacedEffectAtPos(Tile tile) {
        var effect = Instantiate(PlacePowerupEffectPrefab, TileWorldPositions[tile.GetPosition().x, tile.GetPosition().y], Quaternion.identity) as GameObject;
        effect.renderer.material.shader = Shader.Find("Mobile/Particles/Additive");
        effect.renderer.material.mainTexture = Instance.ThunderTileTex;
    }

    /// <summary>
    /// Asks every tile that is not None to check the cell below it, walking each column from the
    /// last row index back to row 0, then looks for new patterns on the board.
    /// </summary>
    public static void CheckAllTilesForFalling() {
        for (int i = 0; i < Tile.MaxCount.x; i++) {
            for (int j = Tile.MaxCount.y - 1; j >= 0; j--) {

                if (Tiles[i, j] != null) {
                    if (Tiles[i, j].GetConfig().type != TileTypes.None)
                        Tiles[i, j].CheckTileBelow();
                }
            }
        }
        CheckAllTilesForPatterns();
    }

    #region Player Functions

    /// <summary>
    /// Gives the start coins and items once, marked by the HasGivenStartItems key, then loads saved
    /// coins and powerup counts.
    /// </summary>
    private void InitialisePlayer() {
        if (PlayerPrefs.GetInt("HasGivenStartItems", 0) == 0) {
            GivePlayerStartCoins();
            GivePlayerStartInventoryItems();
        }
        LoadPlayersCoins();
        LoadPlayersInventoryItems();
    }

    private void GivePlayerStartCoins() {
        Player.AddCoins(50);
    }

    private void GivePlayerStartInventoryItems() {
        // The flag is written before the items are added, so later starts skip the gift.
        PlayerPrefs.SetInt("HasGivenStartItems", 1);
        // Two arrays of six entries: powerup ids 0, 2, 6, 15, 16 and 18, and counts 3, 3, 4, 2, 3
        // and 2 in the same positions.
        Player.Inventory.AddToInventory(new int[] { 0, 2, 6, 15, 16, 18}, new int[] { 3, 3, 4, 2, 3, 2 });
    }

    private void LoadPlayersCoins() {
        // Saved coins replace the in-memory value only when the key exists.
        if (PlayerPrefs.HasKey("PlayersCoins")) {
            Player.Coins = PlayerPrefs.GetInt("PlayersCoins");
        }
    }

    /// <summary>
    /// Reads a SavedInventory:n key for each powerup id n; a missing key sets the count to 0 and
    /// writes that 0, so the key exists on the next start.
    /// </summary>
    private void LoadPlayersInventoryItems() {
        for (int i = 0; i < PowerupTypesCount; i++) {
            if (PlayerPrefs.HasKey("SavedInventory:" + i.ToString())) {
                Player.Inventory.GetItems()[i].SetAmount(PlayerPrefs.GetInt("SavedInventory:" + i.ToString()));
            }
            else {
                Player.Inventory.GetItems()[i].SetAmount(0);
                PlayerPrefs.SetInt("SavedInventory:" + i.ToString(), 0);
            }
        }
    }
    
    #endregion Player Functions

    #region LevelData Functions

    public void InitialiseAllLevelData() {
        StartCoroutine(InitialiseAllLevelDataCo());
    }

    /// <summary>
    /// Reads every level's Data file, one level per frame, and stores a Task in AllLevelData;
    /// callers must let the coroutine finish before using a level's data.
    /// </summary>
    public IEnumerator InitialiseAllLevelDataCo() {
        // Loop through all levels
        for (int i = 0; i < NumberOfLevels; i++) {
            // When the list starts empty it holds exactly i entries here, so inserting at i
            // appends.
            AllLevelData.Insert(i, new LevelData(i + 1));

            string[] pointsForStars = new string[3];
            int[] colorsToPass = new int[5];
            // The value -1 stands for a limit the file does not set: a moves level leaves
            // timeAllowed at -1 and a timed level leaves movesAllowed at -1.
            string timeAllowed = "-1";
            string movesAllowed = "-1";
            Task.TaskType taskType = Task.TaskType.Points;
            Task.TaskLimiter taskLimiter = Task.TaskLimiter.Moves;
            string taskDescription = string.Empty;

            TextAsset taData = (TextAsset)Resources.Load("LevelFiles/Data/Data" + (i + 1).ToString(), typeof(TextAsset));
            string[] levelDataLines = new string[LevelDataLinesCounts];
            int linePos = 0;
            // Splits the text into lines, keeping each newline at the end of its line; a file with
            // more than LevelDataLinesCounts lines runs past the array.
            for (int j = 0; j < taData.text.Length; j++) {
                levelDataLines[linePos] += taData.text[j];
                if (taData.text[j] == '\n') {
                    linePos++;
                }
            }

            for (int j = 0; j < levelDataLines.Length; j++) {

                // Every entry of the array is read, so each file needs exactly that many lines and
                // none may be empty; lines starting with # are skipped.
                if (levelDataLines[j][0] == '#') {
                    continue;
                }

                // Fields are separated by |, for example leveltask|points|a|b|c,
                // leveltask|merges|c0-c1-c2-c3-c4|a|b|c, tasktype|moves|n, tasktype|timed|n and
                // taskdescription|text, where a, b and c are the three star thresholds.
                string[] segments = levelDataLines[j].Split('|');

                if (segments[0].Equals("leveltask")) {
                    if (segments[1].Equals("points")) {
                        taskType = Task.TaskType.Points;
                        pointsForStars[0] = segments[2];
                        pointsForStars[1] = segments[3];
                        pointsForStars[2] = segments[4];
                    }
                    else if (segments[1].Equals("merges")) {
                        taskType = Task.TaskType.Merges;
                        // Five merge targets joined by -, one per color id 0 to 4; Int32.Parse
                        // throws on a missing or non-numeric entry.
                        string[] stringColors = segments[2].Split('-');
                        for (int k = 0; k < 5; k++) {
                            colorsToPass[k] = Int32.Parse(stringColors[k]);
                        }

                        pointsForStars[0] = segments[3];
                        pointsForStars[1] = segments[4];
                        pointsForStars[2] = segments[5];
                    }
                    else if (segments[1].Equals("killenemies")) {
                        taskType = Task.TaskType.KillEnemies;
                        
                        pointsForStars[0] = segments[2];
                        pointsForStars[1] = segments[3];
                        pointsForStars[2] = segments[4];
                    }
                    else if (segments[1].Equals("breakfrost")) {
                        taskType = Task.TaskType.BreakFrost;
                        
                        pointsForStars[0] = segments[2];
                        pointsForStars[1] = segments[3];
                        pointsForStars[2] = segments[4];
                    }
                }
                else if (segments[0].Equals("tasktype")) {
                    // Sets which limit ends the level and its amount, kept as text until the Task
                    // is built.
                    if (segments[1].Equals("moves")) {
                        taskLimiter = Task.TaskLimiter.Moves;
                        movesAllowed = segments[2];
                    }
                    else if (segments[1].Equals("timed")) {
                        taskLimiter = Task.TaskLimiter.Timed;
                        timeAllowed = segments[2];
                    }
                }
                else if (segments[0].Equals("taskdescription")) {
                    // The description is taken as written, including the line ending kept by the
                    // split above.
                    taskDescription = segments[1];
                }
            }

            if (taskType == Task.TaskType.Points || taskType == Task.TaskType.KillEnemies || taskType == Task.TaskType.BreakFrost) {
                // Int32.Parse accepts trailing white space, so a limit at the end of its line
                // parses despite the newline; the merges task also receives the five color
                // targets.
                AllLevelData[i].SetTask(new Task(pointsForStars, Int32.Parse(movesAllowed), Int32.Parse(timeAllowed), taskType, taskLimiter, taskDescription));
            }
            else if (taskType == Task.TaskType.Merges) {
                AllLevelData[i].SetTask(new Task(colorsToPass, pointsForStars, Int32.Parse(movesAllowed), Int32.Parse(timeAllowed), taskType, taskLimiter, taskDescription));
            }

            // Yields once per level, so all levels take at least NumberOfLevels frames to load.
            yield return null;
        }
    }

    /// <summary>
    /// Unlocks a world and switches to the level list with the unlock panel: after finishing a
    /// level the world after worldNumber is opened and the level object removed; from the world
    /// screen worldNumber itself is opened.
    /// </summary>
    public void UnlockWorld(int worldNumber, bool wasEndOfLevel) {
        AudioManagerMono.Instance.PlayExtraMovesSound();
        Instance.UpdateAllCoinLabels();
        Instance.EnableScrolling(true);
        ScreenManager.Instance.UnlockWorldScreen.FadeOutUnlockWorldPanel();

        // Check if finished level
        if (wasEndOfLevel) {
            // For example, worldNumber 1 at the end of a level makes CurrentWorld 2 and writes the
            // AllSavedWorldData2IsUnlocked key below.
            CurrentWorld = worldNumber + 1;
            RemoveLevelObject();
            ScreenManager.Instance.GameScreen.Hide();
            ScreenManager.Instance.EndLevelSuccessScreen.Hide();
            ScreenManager.Instance.LevelScreen.Show();
            ScreenManager.Instance.NewWorldUnlockedScreen.ShowPanel(CurrentWorld);
        }
        else {
            CurrentWorld = worldNumber;
            ScreenManager.Instance.WorldScreen.Hide();
            ScreenManager.Instance.LevelScreen.Show();
            ScreenManager.Instance.NewWorldUnlockedScreen.ShowPanel(CurrentWorld);
        }
        // Written both to PlayerPrefs and to the in-memory entry, so the world screen and the next
        // start agree.
        PlayerPrefs.SetInt("AllSavedWorldData" + CurrentWorld.ToString() + "IsUnlocked", 1);
        Player.AllSavedWorldData[CurrentWorld].IsUnlocked = 1;
    }

    /// <summary>
    /// Unlocks and saves without changing screens or CurrentWorld.
    /// </summary>
    public void UnlockWorldButDoNothing(int worldNumber) {
        AudioManagerMono.Instance.PlayExtraMovesSound();
        Instance.UpdateAllCoinLabels();
        PlayerPrefs.SetInt("AllSavedWorldData" + worldNumber.ToString() + "IsUnlocked", 1);
        Player.AllSavedWorldData[worldNumber].IsUnlocked = 1;
    }

    public void LoadSavedWorldData(bool allUnlockedCheat = false) {
        StartCoroutine(LoadSavedWorldDataCo(allUnlockedCheat));
    }

    /// <summary>
    /// Rebuilds Player.AllSavedWorldData from PlayerPrefs, one world per frame; the array is
    /// replaced first, so entries stay null until their frame and readers must wait for the
    /// coroutine.
    /// </summary>
    private IEnumerator LoadSavedWorldDataCo(bool allUnlockedCheat) {

        Player.AllSavedWorldData = new SavedWorldData[NumberOfWorlds];

        // On a first start world 0 is created unlocked, so the loop below finds its key and keeps
        // it open.
        if (!PlayerPrefs.HasKey("AllSavedWorldData0StarsEarned")) {
            PlayerPrefs.SetInt("AllSavedWorldData0StarsEarned", 0);
            PlayerPrefs.SetInt("AllSavedWorldData0IsUnlocked", 1);
            PlayerPrefs.SetInt("AllSavedWorldData0LevelUpTo", 1);
        }

        for (int i = 0; i < NumberOfWorlds; i++) {
            // Worlds never saved start locked, with no stars and LevelUpTo 1.
            if (!PlayerPrefs.HasKey("AllSavedWorldData" + i + "StarsEarned")) {
                PlayerPrefs.SetInt("AllSavedWorldData" + i + "StarsEarned", 0);
                PlayerPrefs.SetInt("AllSavedWorldData" + i + "IsUnlocked", 0);
                PlayerPrefs.SetInt("AllSavedWorldData" + i + "LevelUpTo", 1);
            }

            // If allUnlockedCheat is ON, unlock whole world
            if (allUnlockedCheat) {
                PlayerPrefs.SetInt("AllSavedWorldData" + i + "IsUnlocked", 1);
            }

            // Set savedWorldData object and save to array
            Player.AllSavedWorldData[i] = new SavedWorldData(PlayerPrefs.GetInt("AllSavedWorldData" + i + "StarsEarned"), PlayerPrefs.GetInt("AllSavedWorldData" + i + "IsUnlocked"), PlayerPrefs.GetInt("AllSavedWorldData" + i + "LevelUpTo"));

            yield return null;
        }
    }

    public void LoadSavedLevelData(bool allUnlockedCheat = false) {
        StartCoroutine(LoadSavedLevelDataCo(allUnlockedCheat));
    }

    /// <summary>
    /// Rebuilds Player.AllSavedLevelData from the StarsEarned, IsUnlocked, BestPoints and
    /// BestMovesToSpare keys of each level; like the world loader it replaces the array first and
    /// fills one level per frame.
    /// </summary>
    public IEnumerator LoadSavedLevelDataCo(bool allUnlockedCheat) {

        Player.AllSavedLevelData = new SavedLevelData[NumberOfLevels];

        if (!PlayerPrefs.HasKey("AllSavedLevelData0StarsEarned")) {
            PlayerPrefs.SetInt("AllSavedLevelData0IsUnlocked", 1);
            PlayerPrefs.SetInt("AllSavedLevelData0BestPoints", 0);
            PlayerPrefs.SetInt("AllSavedLevelData0BestMovesToSpare", 0);
        }

        for (int i = 0; i < NumberOfLevels; i++) {
            // A level counts as never saved when its StarsEarned key is absent; then all four keys
            // are written with defaults.
            if (!PlayerPrefs.HasKey("AllSavedLevelData" + i + "StarsEarned")) {
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "StarsEarned", 0);
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "IsUnlocked", 0);
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "BestPoints", 0);
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "BestMovesToSpare", 0);
            }

            // With allUnlockedCheat set, IsUnlocked is written as 1 for every level.
            if (allUnlockedCheat) {
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "IsUnlocked", 1);
            }
            
            Player.AllSavedLevelData[i] = new SavedLevelData(
                PlayerPrefs.GetInt("AllSavedLevelData" + i + "StarsEarned"), 
                PlayerPrefs.GetInt("AllSavedLevelData" + i + "IsUnlocked"), 
                PlayerPrefs.GetInt("AllSavedLevelData" + i + "BestPoints"), 
                PlayerPrefs.GetInt("AllSavedLevelData" + i + "BestMovesToSpare"));
            yield return null;
        }

        for (int i = 0; i < NumberOfLevels; i++) {
            if (!PlayerPrefs.HasKey("AllSavedLevelData" + i + "StarsEarned")) {
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "StarsEarned", 0);
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "IsUnlocked", 0);
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "BestPoints", 0);
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "BestMovesToSpare", 0);
            }

            if (allUnlockedCheat) {
                PlayerPrefs.SetInt("AllSavedLevelData" + i + "IsUnlocked", 1);
            }

            Player.AllSavedLevelData[i] = new SavedLevelData(
                PlayerPrefs.GetInt("AllSavedLevelData" + i + "StarsEarned"),
                PlayerPrefs.GetInt("AllSavedLevelData" + i + "IsUnlocked"),
                PlayerPrefs.GetInt("AllSavedLevelData" + i + "BestPoints"),
                PlayerPrefs.GetInt("AllSavedLevelData" + i + "BestMovesToSpare"));
            yield return null;
        }
    }

    /// <summary>
    /// Records a finished level; nothing happens unless didComplete is 1. IsUnlocked on a level
    /// entry means it was beaten before, so coins are paid only for new stars.
    /// </summary>
    private void SaveLevelData(int levelNumber, int starsEarned, int pointsEarned, int movesLeft, int didComplete) {

        // If completed level
        if (didComplete == 1) {
            // If already beaten once before
            if (Player.AllSavedLevelData[levelNumber].IsUnlocked == 1) {
                // If new score is better than best score
                if (Player.AllSavedLevelData[levelNumber].StarsEarned < starsEarned) {
                    // Coins equal the gain in stars: a level held at 1 star and now beaten with 3
                    // pays 2 coins, shown 1.2 s later.
                    int starDifference = starsEarned - Player.AllSavedLevelData[levelNumber].StarsEarned;
                    StartCoroutine(ShowCoinsEarnedCo(starDifference));
                    Player.AddCoins(starDifference);
                    Player.AllSavedLevelData[levelNumber].StarsEarned = starsEarned;
                }
                else {
                    // No star gain means no coins, so the coins line is hidden.
                    ScreenManager.Instance.EndLevelSuccessScreen.HideCoinsEarned();
                }
                // Best points and best spare moves each keep the larger of the old and new values.
                if (Player.AllSavedLevelData[levelNumber].BestPoints < pointsEarned) {
                    Player.AllSavedLevelData[levelNumber].BestPoints = pointsEarned;
                }
                if (Player.AllSavedLevelData[levelNumber].BestMovesToSpare < movesLeft) {
                    Player.AllSavedLevelData[levelNumber].BestMovesToSpare = movesLeft;
                }
            }
            else {
                // First completion pays one coin per star and stores every value as given.
                StartCoroutine(ShowCoinsEarnedCo(starsEarned));
                Player.AddCoins(starsEarned);
                Player.AllSavedLevelData[levelNumber].StarsEarned = starsEarned;
                Player.AllSavedLevelData[levelNumber].IsUnlocked = didComplete;
                Player.AllSavedLevelData[levelNumber].BestPoints = pointsEarned;
                Player.AllSavedLevelData[levelNumber].BestMovesToSpare = movesLeft;
            }

            // Runs after the in-memory stars change, so the world total includes this level.
            SaveWorldData(levelNumber);

            // All four values are persisted under the level's keys, whichever branch ran.
            PlayerPrefs.SetInt("AllSavedLevelData" + levelNumber + "StarsEarned", Player.AllSavedLevelData[levelNumber].StarsEarned);
            PlayerPrefs.SetInt("AllSavedLevelData" + levelNumber + "IsUnlocked", Player.AllSavedLevelData[levelNumber].IsUnlocked);
            PlayerPrefs.SetInt("AllSavedLevelData" + levelNumber + "BestPoints", Player.AllSavedLevelData[levelNumber].BestPoints);
            PlayerPrefs.SetInt("AllSavedLevelData" + levelNumber + "BestMovesToSpare", Player.AllSavedLevelData[levelNumber].BestMovesToSpare);
        }
    }

    private IEnumerator ShowCoinsEarnedCo(int starsEarned) {
        yield return new WaitForSeconds(1.2f);
        ScreenManager.Instance.EndLevelSuccessScreen.ShowCoinsEarned(starsEarned);
    }

    /// <summary>
    /// Records levelNumber as LevelUpTo for the current world and recomputes the world's stars as
    /// the sum over its 25 levels; only the star total is written to PlayerPrefs here.
    /// </summary>
    private void SaveWorldData(int levelNumber) {
        Player.AllSavedWorldData[CurrentWorld].LevelUpTo = levelNumber;

        int starCount = 0;
        for (int i = 0; i < 25; i++) {
            // World 2, for example, sums levels 50 to 74.
            int levelIndex = (CurrentWorld * 25) + i;
            starCount += Player.AllSavedLevelData[levelIndex].StarsEarned;
        }
        Player.AllSavedWorldData[CurrentWorld].StarsEarned = starCount;
        PlayerPrefs.SetInt("AllSavedWorldData" + CurrentWorld + "StarsEarned", starCount);
    }

    /// <summary>
    /// Starts play on a built board: timed levels go through the countdown, move levels open input
    /// at once; either way the level is marked as running and not ended.
    /// </summary>
    private void BeginPlayingLevel() {
        // A powerup still chosen when the last attempt was restarted or quit is not carried over.
        _currentPowerupNumberInUse = -1;
        _selectedTileForChanger = null;
        InGameState = InGameStates.Normal;
        ScreenManager.Instance.GameScreen.UsePowerupPanel.SetActive(false);
        if (Instance.currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Timed) {
            Instance.StartTimedLevel();
        }
        else {
            IsPlayMode = true;
            // Extra moves are offered only on move levels, so the once-per-attempt flag is reset
            // only in this branch.
            hasUsedExtraMovesOnce = false;
            ScreenManager.Instance.GameScreen.EnableGameInventory();
            ScreenManager.Instance.GameScreen.EnableButtons();
        }
        IsInALevel = true;
        LevelHasEnded = false;
    }

    public void StartTimedLevel() {
        StartCoroutine(StartTimedLevelCo());
    }

    /// <summary>
    /// Locks input, waits 1.5 s, shows Ready, Set and Go for 1 s each with a tick sound on each of
    /// the three, and opens input 4.5 s after the start.
    /// </summary>
    private IEnumerator StartTimedLevelCo() {

        _timedLevelHasBegun = false;
        IsPlayMode = false;
        ScreenManager.Instance.GameScreen.DisableGameInventory();
        ScreenManager.Instance.GameScreen.DisableButtons();

        yield return new WaitForSeconds(1.5f);
        AudioManagerMono.Instance.PlayAudioFromPath("Sounds/CountdownTimer", 1);
        ScreenManager.Instance.Show(ScreenManager.Instance.GameScreen.ReadyGroup);
        yield return new WaitForSeconds(1.0f);
        AudioManagerMono.Instance.PlayAudioFromPath("Sounds/CountdownTimer", 1);
        ScreenManager.Instance.Hide(ScreenManager.Instance.GameScreen.ReadyGroup);
        ScreenManager.Instance.Show(ScreenManager.Instance.GameScreen.SetGroup);
        yield return new WaitForSeconds(1.0f);
        AudioManagerMono.Instance.PlayAudioFromPath("Sounds/CountdownTimer", 1);
        ScreenManager.Instance.Hide(ScreenManager.Instance.GameScreen.SetGroup);
        ScreenManager.Instance.Show(ScreenManager.Instance.GameScreen.GoGroup);
        yield return new WaitForSeconds(1.0f);
        ScreenManager.Instance.Hide(ScreenManager.Instance.GameScreen.GoGroup);

        // The clock in HandleTimedLevels starts only from here.
        _timedLevelHasBegun = true;
        IsPlayMode = true;
        ScreenManager.Instance.GameScreen.EnableGameInventory();
        ScreenManager.Instance.GameScreen.EnableButtons();
    }

    /// <summary>
    /// Called every frame from Update: subtracts elapsed time from Player.TimeLeft, shows the whole
    /// seconds, and in the last five seconds plays one tick per second while the label alternates
    /// between red and white.
    /// </summary>
    private void HandleTimedLevels() {
        if (IsInALevel && _timedLevelHasBegun && !_isTimeStopped && !LevelHasEnded) {
            // Paused while the stop time powerup holds the clock and ignored once the level has
            // ended.
            Player.TimeLeft -= Time.deltaTime;
            int timeLeftInt = Mathf.FloorToInt(Player.TimeLeft);
            ScreenManager.Instance.GameScreen.Moves.text = String.Format("{0}", timeLeftInt.ToString());
            // The level ends when the floored time reaches 0, that is as soon as TimeLeft drops
            // below 1: 0.7 floors to 0 and ends it.
            if (timeLeftInt <= 0) {
                AudioManagerMono.Instance.PlayAudioFromPath("Sounds/EndCountdownTimer", 1);
                // Clearing the flag keeps this branch from starting EndLevel again on later
                // frames.
                _timedLevelHasBegun = false;
                ScreenManager.Instance.GameScreen.Moves.color = Color.black;
                ScreenManager.Instance.GameScreen.Moves.text = "0";
                // Drops any drag in progress so no move lands after time is up.
                TileMono.ResetDraggedTiles();
                StartCoroutine(EndLevel(false, false, false));
            }
            else if (timeLeftInt <= 1) {
                // The HasPlayedCountdownSounds index is seconds left minus one, seconds 1 to 5
                // mapping to entries 0 to 4, so each tick plays once even though this runs every
                // frame.
                if (!ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[0]) {
                    AudioManagerMono.Instance.PlayAudioFromPath("Sounds/CountdownTimer", 1);
                    ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[0] = true;
                }
                ScreenManager.Instance.GameScreen.Moves.color = Color.red;
            }
            else if (timeLeftInt <= 2) {
                if (!ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[1]) {
                    AudioManagerMono.Instance.PlayAudioFromPath("Sounds/CountdownTimer", 1);
                    ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[1] = true;
                }
                ScreenManager.Instance.GameScreen.Moves.color = Color.white;
            }
            else if (timeLeftInt <= 3) {
                if (!ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[2]) {
                    AudioManagerMono.Instance.PlayAudioFromPath("Sounds/CountdownTimer", 1);
                    ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[2] = true;
                }
                ScreenManager.Instance.GameScreen.Moves.color = Color.red;
            }
            else if (timeLeftInt <= 4) {
                if (!ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[3]) {
                    AudioManagerMono.Instance.PlayAudioFromPath("Sounds/CountdownTimer", 1);
                    ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[3] = true;
                }
                ScreenManager.Instance.GameScreen.Moves.color = Color.white;
            }
            else if (timeLeftInt <= 5) {
                if (!ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[4]) {
                    AudioManagerMono.Instance.PlayAudioFromPath("Sounds/CountdownTimer", 1);
                    ScreenManager.Instance.GameScreen.HasPlayedCountdownSounds[4] = true;
                }
                ScreenManager.Instance.GameScreen.Moves.color = Color.red;
            }
        }
    }

    void Update() {
        HandleTimedLevels();
    }

    #endregion LevelData Functions

    #region Tile Management Functions

    /// <summary>
    /// Finds inventory entries by the GameInventoryItem{id} name given in
    /// AddItemToGameInventoryGridCo and turns on their highlight image.
    /// </summary>
    public void HighlightGameInventoryItem(int powerupNumber) {
        for (int i = 0; i < GameInventoryGrid.transform.childCount; i++ ) {
            if (GameInventoryGrid.transform.GetChild(i).name == "GameInventoryItem" + powerupNumber) {
                GameInventoryGrid.transform.GetChild(i).FindChild("ImageHighlighted").GetComponent<UISprite>().enabled = true;
            }
        }
    }

    public void UnhighlightGameInventoryItem(int powerupNumber) {
        for (int i = 0; i < GameInventoryGrid.transform.childCount; i++) {
            if (GameInventoryGrid.transform.GetChild(i).name == "GameInventoryItem" + powerupNumber) {
                GameInventoryGrid.transform.GetChild(i).FindChild("ImageHighlighted").GetComponent<UISprite>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Appends Glow to the sprite name of each normal, unaffected tile in the play rows; each call
    /// must be matched by UnhighlightTilesForPowerup, which strips one suffix.
    /// </summary>
    public void HighlightTilesForPowerup() {
        for (int i = 0; i < Tile.MaxCount.x; i++) {
            for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {
                if (Tiles[i, j] != null) {
                    if (Tiles[i, j].GetConfig().type == TileTypes.Normal) {
                        if (Tiles[i, j].GetEffectStatus() == TileEffectStatus.None) {
                            Tiles[i, j].GetSprite().spriteName = Tiles[i, j].GetSprite().spriteName + "Glow";
                        }
                    }
                }
            }
        }
    }

    public void UnhighlightTilesForPowerup() {
        for (int i = 0; i < Tile.MaxCount.x; i++) {
            for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {
                if (Tiles[i, j] != null) {
                    if (Tiles[i, j].GetConfig().type == TileTypes.Normal) {
                        if (Tiles[i, j].GetEffectStatus() == TileEffectStatus.None) {
                            if (Tiles[i, j].GetSprite().spriteName.Contains("Glow")) {
                                // Removes the last four characters, the length of Glow, from names
                                // that contain it.
                                Tiles[i, j].GetSprite().spriteName = Tiles[i, j].GetSprite().spriteName.Remove(Tiles[i, j].GetSprite().spriteName.Length - 4);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns to normal input: clears the inventory and tile highlights, shrinks a selected
    /// changer tile back without changing it, hides the confirm panel and forgets the chosen
    /// powerup; with no powerup chosen, the -1 id names no inventory entry.
    /// </summary>
    public void PowerupCancelled() {
        UnhighlightGameInventoryItem(_currentPowerupNumberInUse);
        UnhighlightTilesForPowerup();
        if (_selectedTileForChanger != null) {
            StartCoroutine(ShrinkTileAfterChangerPowerup(_selectedTileForChanger.GetPosition(), false));
            _selectedTileForChanger = null;
        }
        if (ScreenManager.Instance.GameScreen.UsePowerupPanel.activeSelf) {
            ScreenManager.Instance.GameScreen.UsePowerupPanel.SetActive(false);
        }
        _currentPowerupNumberInUse = -1;
        InGameState = InGameStates.Normal;
    }

    /// <summary>
    /// Chooses a powerup from the inventory; nothing happens when its count is 0. Choosing the
    /// powerup already chosen cancels it, and choosing another first cancels the old one.
    /// </summary>
    public void UsePowerup(int powerupNumber) {

        if (Player.Inventory.GetItems()[powerupNumber].GetAmount() > 0) {

            if (_currentPowerupNumberInUse == powerupNumber) {
                PowerupCancelled();
                return;
            }

            if (_currentPowerupNumberInUse != -1) {
                PowerupCancelled();
            }

            // Ids 0 to 4 are color changers that wait for a tile; 5 to 15, 17 and 18 open the
            // confirm panel and act in ActivatedPowerup; 16 places a thunder on a tapped tile.
            switch (powerupNumber) {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    InGameState = InGameStates.ChangerSelectTile;
                    _currentPowerupNumberInUse = powerupNumber;
                    HighlightTilesForPowerup();
                    break;

                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 17:
                case 18:

                    InGameState = InGameStates.ActivatingPowerup;
                    _currentPowerupNumberInUse = powerupNumber;
                    ScreenManager.Instance.GameScreen.UsePowerupPanel.SetActive(true);
                    // The panel icon sprite is named Inventory{id}, the same naming as the
                    // inventory grid images.
                    ScreenManager.Instance.GameScreen.UsePowerupIcon.spriteName = "Inventory" + powerupNumber;
                    break;

                case 16:
                    InGameState = InGameStates.PlacingThunder;
                    _currentPowerupNumberInUse = powerupNumber;
                    HighlightTilesForPowerup();
                    break;
            }
            // Highlights the entry for the id just stored.
            HighlightGameInventoryItem(_currentPowerupNumberInUse);
        }
    }

    /// <summary>
    /// Carries out the powerup confirmed on the panel, spending a move for each id it handles, and
    /// clears the chosen id at the end.
    /// </summary>
    public void ActivatedPowerup() {
        // Ids 5 to 14 are destroyers: the board stays busy for 1.6 s and the color pair comes from
        // PowerupDestroyerValues, so id 12 reads entry 7, (2, 3).
        if (_currentPowerupNumberInUse > 4 && _currentPowerupNumberInUse < 15) {
            ManagerMono.WaitForEffect(1.6f);
            Player.UseMove();
            Debug.Log("current powerup in use: " + _currentPowerupNumberInUse);
            // DoDestroyerEffect spends the item in its first statement, which runs inside
            // StartCoroutine before the id is reset below, so it still reads the right inventory
            // entry.
            StartCoroutine(DoDestroyerEffect((int)PowerupDestroyerValues[_currentPowerupNumberInUse - 5].x, (int)PowerupDestroyerValues[_currentPowerupNumberInUse - 5].y));
        }
        else if (_currentPowerupNumberInUse == 15) {
            // Id 15 spends one item and shields every enemy.
            Player.Inventory.GetItems()[_currentPowerupNumberInUse].AddToAmount(-1);
            RegenerateGameInventory(-1f);
            Player.UseMove();
            // Walks the whole board, top row included.
            foreach (Tile currentTile in Tiles) {

                if (currentTile != null) {
                    if (currentTile.IsEnemy()) {
                        currentTile.ShieldTheEnemy(true);
                    }
                }
            }
            AudioManagerMono.Instance.PlayShieldEnemiesSound();
            InGameState = InGameStates.Normal;
        }
        else if (_currentPowerupNumberInUse == 18) {
            Player.Inventory.GetItems()[_currentPowerupNumberInUse].AddToAmount(-1);
            RegenerateGameInventory(-1f);
            Player.UseMove();
            // Id 18 holds the clock only on timed levels; on move levels the item and a move are
            // still spent.
            if (currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Timed) {
                // Started by name so a second stop time restarts the full window instead of
                // running beside the first.
                StopCoroutine("StopTimeEffectCo");
                StartCoroutine("StopTimeEffectCo");
            }
            AudioManagerMono.Instance.PlayStopTimeSound();
            InGameState = InGameStates.Normal;
        }
        // Spent, so choosing the same powerup again starts it instead of cancelling it.
        _currentPowerupNumberInUse = -1;
    }

    /// <summary>
    /// Holds the clock for 250 physics steps, about five seconds at Unity's default 0.02 s fixed
    /// step, showing the time in blue meanwhile.
    /// </summary>
    private IEnumerator StopTimeEffectCo() {
        _isTimeStopped = true;
        ScreenManager.Instance.GameScreen.Moves.color = Color.blue;
        for (int i = 0; i < 25 * 10; i++) {
            yield return new WaitForFixedUpdate();
        }
        _isTimeStopped = false;
        ScreenManager.Instance.GameScreen.Moves.color = Color.black;

    }

    /// <summary>
    /// Handles a tap while a color changer is chosen: the first tap selects and enlarges a tile, a
    /// tap on the same tile changes the half under the touch point, and a tap on another tile moves
    /// the selection.
    /// </summary>
    public void SelectedTileForChanger(GridPosition pos) {

        if (_selectedTileForChanger == null) {
            List<Tile> tilesToHighlight = new List<Tile>();
            tilesToHighlight.Add(Tiles[pos.x, pos.y]);
            UnhighlightTilesForPowerup();
            HighlightTiles(tilesToHighlight);
            _selectedTileForChanger = Tiles[pos.x, pos.y];
            StartCoroutine(GrowTileForChangerPowerup(pos));
        }
        else {

            if (_selectedTileForChanger.GetPosition().x == pos.x && _selectedTileForChanger.GetPosition().y == pos.y) {

                // The touch position is turned into a world point so the tile can tell which half
                // was hit; the returned flag says whether the tile should then be removed.
                bool removeTile = Tiles[pos.x, pos.y].ChangeColorOfTileHalf(_myCamera.ScreenToWorldPoint(Input.mousePosition), _currentPowerupNumberInUse);

                StartCoroutine(ShrinkTileAfterChangerPowerup(pos, removeTile));

                InGameState = InGameStates.Normal;
                UnhighlightTile(pos);
                UnhighlightGameInventoryItem(_currentPowerupNumberInUse);
                AudioManagerMono.Instance.PlayColorChangersSound();
                // Only a completed change spends an item and a move.
                Player.Inventory.GetItems()[_currentPowerupNumberInUse].AddToAmount(-1);
                RegenerateGameInventory(-1f);
                Player.UseMove();
                _selectedTileForChanger = null;
                _currentPowerupNumberInUse = -1;
            }
            else {
                // The old selection shrinks back unchanged before the new tile grows.
                StartCoroutine(ShrinkTileAfterChangerPowerup(_selectedTileForChanger.GetPosition(), false));
                List<Tile> tilesToHighlight = new List<Tile>();
                tilesToHighlight.Add(Tiles[pos.x, pos.y]);
                UnhighlightTilesForPowerup();
                HighlightTiles(tilesToHighlight);
                _selectedTileForChanger = Tiles[pos.x, pos.y];
                StartCoroutine(GrowTileForChangerPowerup(pos));
            }
        }
    }

    /// <summary>
    /// Replaces the tapped tile with a thunder tile and spends one item; unlike the other powerups,
    /// no move is used here.
    /// </summary>
    public void SelectedTileForThunder(GridPosition pos) {

        UnhighlightTilesForPowerup();
        InGameState = InGameStates.Normal;
        UnhighlightGameInventoryItem(_currentPowerupNumberInUse);

        OverrideTile(TileTypes.Thunder, pos);

        AudioManagerMono.Instance.PlayThunderPlaceSound();
        Player.Inventory.GetItems()[_currentPowerupNumberInUse].AddToAmount(-1);
        RegenerateGameInventory(-1f);
        _currentPowerupNumberInUse = -1;

    }

    /// <summary>
    /// Rebuilds the in-game inventory grid, after delay seconds when delay is positive.
    /// </summary>
    public void RegenerateGameInventory(float delay = -1) {
        StartCoroutine(RegenerateGameInventoryCo(delay));
    }

    /// <summary>
    /// A positive delay waits and then calls back with the default -1, which takes the rebuild
    /// branch.
    /// </summary>
    private IEnumerator RegenerateGameInventoryCo(float delay = -1) {
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
            RegenerateGameInventory();
        }
        else {
            // Children are cleared first; Destroy takes effect only after the current update loop,
            // so the wait below comes before the grid is filled again.
            yield return StartCoroutine(ClearGridCo(GameInventoryGrid));
            yield return new WaitForChangedResult();
            PopulateGameInventoryGrid(false);
        }
    }

    /// <summary>
    /// Pulses a tile: six steps of +0.09 then six of -0.09, twelve physics steps in all, ending at
    /// the starting scale.
    /// </summary>
    private IEnumerator GrowTileForSecond(Transform tileTransform) {
        for (int i = 0; i < 6; i++) {
            tileTransform.localScale += new Vector3(0.09f, 0.09f, 0);
            yield return new WaitForFixedUpdate();
        }
        for (int i = 0; i < 6; i++) {
            tileTransform.localScale -= new Vector3(0.09f, 0.09f, 0);
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Spends the destroyer item, rebuilds the inventory, marks every normal, unaffected tile in
    /// the play rows whose color pair matches, pulses them for one second, removes them with
    /// points, and reopens input a second later.
    /// </summary>
    private IEnumerator DoDestroyerEffect(int color1, int color2) {
        Player.Inventory.GetItems()[_currentPowerupNumberInUse].AddToAmount(-1);
        // Waits for the rebuilt grid so the spent count shows before the board changes.
        yield return StartCoroutine(RegenerateGameInventoryCo());

        // Inventory input stays off until the effect ends.
        ScreenManager.Instance.GameScreen.DisableGameInventory();
        AudioManagerMono.Instance.PlaySmashersSound();

        List<Tile> tilesToRemove = new List<Tile>();

        // In these loops j is the column and i the row.
        for (int j = 0; j < Tile.MaxCount.x; j++) {
            for (int i = ExtraTilesAboveCount; i < Tile.MaxCount.y; i++) {
                if (Tiles[j, i] != null) {
                    if (Tiles[j, i].GetConfig().type == TileTypes.Normal) {

                        if (Tiles[j, i].GetEffectStatus() == TileEffectStatus.None) {
                            // Odd rotations use colors 0 and 2, even rotations colors 1 and 3;
                            // with the pair (1, 3), a tile at rotation 1 with colors[0] = 3 and
                            // colors[2] = 1 is taken.
                            if ((int)Tiles[j, i].GetConfig().rotation % 2 != 0) {
                                if ((Tiles[j, i].GetConfig().colors[0].id == color1 && Tiles[j, i].GetConfig().colors[2].id == color2)
                                    || (Tiles[j, i].GetConfig().colors[0].id == color2 && Tiles[j, i].GetConfig().colors[2].id == color1)) {

                                    tilesToRemove.Add(Tiles[j, i]);

                                    Tiles[j, i].GetSprite().spriteName = Tiles[j, i].GetSprite().spriteName + "Glow";

                                    StartCoroutine(GrowTileForSecond(Tiles[j, i].GetModel().transform));
                                }
                            }
                            else if ((Tiles[j, i].GetConfig().colors[1].id == color1 && Tiles[j, i].GetConfig().colors[3].id == color2)
                                || (Tiles[j, i].GetConfig().colors[1].id == color2 && Tiles[j, i].GetConfig().colors[3].id == color1)) {

                                tilesToRemove.Add(Tiles[j, i]);

                                Tiles[j, i].GetSprite().spriteName = Tiles[j, i].GetSprite().spriteName + "Glow";

                                StartCoroutine(GrowTileForSecond(Tiles[j, i].GetModel().transform));
                            }
                        }
                    }
                }
            }
        }
        yield return new WaitForSeconds(1f);
        // Each removed tile gives ScoreForDestroyerRemovingTile, 25 points.
        ManagerMono.RemoveTilesFromDestroyer(tilesToRemove, ScoreForDestroyerRemovingTile);
        yield return new WaitForSeconds(1f);
        ScreenManager.Instance.GameScreen.EnableGameInventory();
        ScreenManager.Instance.GameScreen.EnableButtons();
        // Input state returns to normal only after both waits.
        InGameState = InGameStates.Normal;
    }

    /// <summary>
    /// Advances the turn count of every enemy in the play rows.
    /// </summary>
    public static void IncrementEnemyTurnCount() {
        for (int j = 0; j < Tile.MaxCount.x; j++) {
            for (int i = ExtraTilesAboveCount; i < Tile.MaxCount.y; i++) {
                if (Tiles[j, i] != null) {
                    if (IsTileAnEnemy(Tiles[j, i])) {
                        Tiles[j, i].IncrementTurnCount();
                    }
                }
            }
        }
    }

    /// <summary>
    /// First every enemy with no effect on it acts, then every tile in the play rows checks for
    /// effects, so the second pass sees what the enemies did; finally the no-moves check starts and
    /// input reopens.
    /// </summary>
    public static void CheckForTileEffects() {
        for (int j = 0; j < Tile.MaxCount.x; j++) {
            for (int i = ExtraTilesAboveCount; i < Tile.MaxCount.y; i++) {
                if (Tiles[j, i] != null) {
                    if (IsTileAnEnemy(Tiles[j, i])) {

                        if (Tiles[j, i].GetEffectStatus() == TileEffectStatus.None) {
                            Tiles[j, i].DoEffect();
                        }
                    }
                }
            }
        }
        for (int j = 0; j < Tile.MaxCount.x; j++) {
            for (int i = ExtraTilesAboveCount; i < Tile.MaxCount.y; i++) {
                if (Tiles[j, i] != null) {
                    Tiles[j, i].CheckForAnyEffects();
                }
            }
        }
        Instance.StartCoroutine(CheckForNoMovesLeftCo());
        IsPlayMode = true;
    }

    /// <summary>
    /// Waits until no effect is pending, then ends the level as a loss if no normal tile in the
    /// play rows has a move.
    /// </summary>
    private static IEnumerator CheckForNoMovesLeftCo() {
        while (_somethingIsDoingAnEffect) {
            yield return new WaitForFixedUpdate();
        }
        if (CheckAllTilesForMovesLeft() == 0) {
            Instance.StartCoroutine(Instance.EndLevel(false, true, false));
        }
    }

    /// <summary>
    /// The five enemy types; used by the turn, effect and kill-all checks and by the shield
    /// powerup.
    /// </summary>
    public static bool IsTileAnEnemy(Tile tile) {
        if (tile.GetConfig().type == TileTypes.BlackDeath
            || tile.GetConfig().type == TileTypes.WildOne
            || tile.GetConfig().type == TileTypes.Vintage
            || tile.GetConfig().type == TileTypes.BlackHole
            || tile.GetConfig().type == TileTypes.Leech) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Frosted, BlackMatter and GreyedOut tiles count as under an effect.
    /// </summary>
    public static bool IsTileUnderEffect(Tile tile) {
        if (tile.GetEffectStatus() == TileEffectStatus.Frosted || tile.GetEffectStatus() == TileEffectStatus.BlackMatter || tile.GetEffectStatus() == TileEffectStatus.GreyedOut) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gives each enemy and each frosted or black matter tile the list of removed tiles so it can
    /// decide whether the removal hits it; RemoveTilesCo calls it before the tiles leave the board.
    /// </summary>
    public static void CheckForEnemyBeingDestroyed(List<Tile> tilesRemoved) {
        for (int i = 0; i < Tile.MaxCount.x; i++) {
            for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {
                if (Tiles[i, j] != null) {
                    if (Tiles[i, j].GetConfig().type == TileTypes.BlackDeath || Tiles[i, j].GetConfig().type == TileTypes.Leech || Tiles[i, j].GetConfig().type == TileTypes.WildOne
                        || Tiles[i, j].GetConfig().type == TileTypes.Vintage || Tiles[i, j].GetConfig().type == TileTypes.BlackHole || Tiles[i, j].GetEffectStatus() == TileEffectStatus.Frosted || Tiles[i, j].GetEffectStatus() == TileEffectStatus.BlackMatter) {
                        Tiles[i, j].CheckIfShouldDestroy(tilesRemoved);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Grows the tile by 0.125 per physics step for six steps, capped at 1.75, and raises its
    /// sprite depth by one each step: from 1.0 it reaches 1.75 on the sixth step with depth raised
    /// by 6.
    /// </summary>
    private IEnumerator GrowTileForChangerPowerup(GridPosition pos) {
        for (int i = 0; i < 6; i++) {
            Tiles[pos.x, pos.y].GetModel().transform.localScale += new Vector3(0.125f, 0.125f, 0);
            if (Tiles[pos.x, pos.y].GetModel().transform.localScale.x >= 1.75f) {
                Tiles[pos.x, pos.y].GetModel().transform.localScale = new Vector3(1.75f, 1.75f, 1);
            }
            Tiles[pos.x, pos.y].GetSprite().depth++;
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Undoes the growth over six 0.01 s waits, clamping the scale at 1 and lowering the depth by
    /// 6, then removes the tile through RemoveTiles when asked.
    /// </summary>
    private IEnumerator ShrinkTileAfterChangerPowerup(GridPosition pos, bool shouldRemoveTile) {
        // Static flag on TileMono, set for the whole shrink.
        TileMono.TileIsShrinking = true;
        for (int i = 0; i < 6; i++) {
            Tiles[pos.x, pos.y].GetModel().transform.localScale -= new Vector3(0.125f, 0.125f, 0);
            Vector3 scale = Tiles[pos.x, pos.y].GetModel().transform.localScale;
            if (scale.x < 1) {
                Tiles[pos.x, pos.y].GetModel().transform.localScale = new Vector3(1, 1, 1);
            }
            Tiles[pos.x, pos.y].GetSprite().depth--;
            yield return new WaitForSeconds(0.01f);
        }

        if (shouldRemoveTile) {
            List<Tile> tilesToRemove = new List<Tile>() { Tiles[pos.x, pos.y] };
            ManagerMono.RemoveTiles(tilesToRemove);
        }

        TileMono.TileIsShrinking = false;
    }

    #endregion Tile Management Functions

    #region Helper Functions

    private void HighlightTiles(List<Tile> tiles = null) {
        foreach (Tile tile in tiles) {
            if (tile != null) {
                if (tile.GetConfig().type != TileTypes.None && tile.GetConfig().type != TileTypes.Empty) {
                    tile.GetSprite().spriteName = tile.GetSprite().spriteName + "Glow";
                }
            }
        }
    }

    /// <summary>
    /// Strips one Glow suffix from the sprite of the tile at pos.
    /// </summary>
    private void UnhighlightTile(GridPosition pos) {
        if (Tiles[pos.x, pos.y].GetSprite().spriteName.Contains("Glow")) {
            Tiles[pos.x, pos.y].GetSprite().spriteName = Tiles[pos.x, pos.y].GetSprite().spriteName.Remove(Tiles[pos.x, pos.y].GetSprite().spriteName.Length - 4);
        }
    }

    /// <summary>
    /// Spawns a floating score from the pool at pos only when showPoints is set.
    /// </summary>
    public void DisplayPointsForMove(int amount, bool showPoints, Vector3 pos = default(Vector3)) {
        if (showPoints) {
            PoolManager.SpawnScore(amount, pos, 60, 1.5f);
        }
    }

    public void ShowMoreLivesScreen() {
        ScreenManager.Instance.ShowMoreLives(BuyExtraLives, -1f);
    }

    /// <summary>
    /// 50 coins buy 10 lives and close the screen; with fewer coins the coin pack purchase starts
    /// and no lives change.
    /// </summary>
    private void BuyExtraLives() {
        Debug.Log("Buying more lives callback");
        if (Player.Coins >= COST_FOR_EXTRA_LIVES) {
            TimeManager.Instance.AddLives(10);
            Player.RemoveCoins(COST_FOR_EXTRA_LIVES);
            AudioManagerMono.Instance.PlayExtraMovesSound();
            Instance.UpdateAllCoinLabels();
            ScreenManager.Instance.Hide(ScreenManager.Instance.MoreLivesScreen);
        }
        else {
            IAPManager.PurchaseCoinsPack2();
        }

    }

    /// <summary>
    /// Retries only with a life left; otherwise shows the more lives screen, whose purchase
    /// callback is BuyExtraLives.
    /// </summary>
    public void RetryLevel() {
        Debug.Log("TimeManager.Instance.NumLives: " + TimeManager.Instance.NumLives);
        if (TimeManager.Instance.NumLives > 0) {
            StartCoroutine(RetryLevelCo());
        }
        else {
            ShowMoreLivesScreen();
        }
    }

    /// <summary>
    /// Waits until the old level object is gone, then reloads the same level's data, updates the
    /// screen, takes a life, closes the failure and settings screens, clears the objectives grid
    /// and builds the board anew.
    /// </summary>
    private IEnumerator RetryLevelCo() {
        yield return StartCoroutine(RemoveLevelObjectCo());
        yield return new WaitForEndOfFrame();
        // LoadLevelData creates a new level object, so it must come after the old one is
        // destroyed.
        LoadLevelData(CurrentLevel);
        ScreenManager.Instance.GameScreen.SetGameScreenData();
        TimeManager.Instance.RemoveALife();
        AudioManagerMono.Instance.PlayLostLifeSound();
        ScreenManager.Instance.GameScreen.EnableGameInventory();
        ScreenManager.Instance.GameScreen.EnableButtons();
        ScreenManager.Instance.Hide(ScreenManager.Instance.EndLevelFailedScreen);
        ScreenManager.Instance.Hide(ScreenManager.Instance.SettingsScreen);
        Instance.ClearGrid(Instance.ObjectivesInventoryGrid);
        Instance.LoadLevelTiles();
    }

    public void NextLevel() {
        StartCoroutine(NextLevelCo());
    }

    public void NextWorld() {
        StartCoroutine(NextWorldCo());
    }

    /// <summary>
    /// Removes the level, moves to the next world index and shows the level list.
    /// </summary>
    private IEnumerator NextWorldCo() {
        AudioManagerMono.Instance.PlayEnterNextWorldSound();
        yield return StartCoroutine(RemoveLevelObjectCo());
        yield return new WaitForEndOfFrame();
        CurrentWorld++;
        yield return new WaitForEndOfFrame();
        ScreenManager.Instance.LevelScreen.Show();
        ScreenManager.Instance.ObjectivesScreen.Hide();
        ScreenManager.Instance.GameScreen.Hide();
        ScreenManager.Instance.EndLevelSuccessScreen.Hide();
    }

    /// <summary>
    /// Removes the level and loads the next level's data, then shows the objectives and level
    /// screens; the board itself is built later by LoadLevelTiles.
    /// </summary>
    private IEnumerator NextLevelCo() {
        yield return StartCoroutine(RemoveLevelObjectCo());
        yield return new WaitForEndOfFrame();
        LoadLevelData(CurrentLevel + 1);
        yield return new WaitForEndOfFrame();
        ScreenManager.Instance.GameScreen.EnableGameInventory();
        ScreenManager.Instance.GameScreen.EnableButtons();
        ScreenManager.Instance.ObjectivesScreen.Show();
        ScreenManager.Instance.LevelScreen.Show();
        ScreenManager.Instance.GameScreen.Hide();
        ScreenManager.Instance.EndLevelSuccessScreen.Hide();
    }

    /// <summary>
    /// Returns the merges still needed for Player.CurrentColorToMerge, target minus merged, or -1
    /// when that index lies outside Player.ColorsMerged.
    /// </summary>
    public int GetMergesLeftToCompleteLevel() {
        for (int i = 0; i < Player.ColorsMerged.Length; i++) {
            if (i == Player.CurrentColorToMerge) {
                return currentLevelData.GetTask().GetMergesToClear() - Player.ColorsMerged[i];
            }
        }
        return -1;
    }

    public void CheckIfFinishedLevel() {
        StartCoroutine(CheckIfFinishedLevelCo());
    }

    /// <summary>
    /// With no moves left the level ends at once and the outcome is judged by stars; otherwise it
    /// waits for the board to settle and ends the level early only when the task's goal is met. The
    /// objective display is refreshed either way.
    /// </summary>
    private IEnumerator CheckIfFinishedLevelCo() {
        // This branch does not wait for the board, but EndLevel itself waits for falling and
        // effects before judging.
        if (Player.MovesLeft == 0) {
            StartCoroutine(EndLevel(false, false, false));
        }
        else {

            // Goals are judged only on a settled board.
            while (TilesAreFalling() || _somethingIsDoingAnEffect) {
                yield return new WaitForFixedUpdate();
            }

            // Points tasks never end early here; they end through moves, time or no moves left.
            if (currentLevelData.GetTask().GetTaskType() != Task.TaskType.Points) {

                // BreakFrost is met when no tile in the play rows is still frosted.
                if (currentLevelData.GetTask().GetTaskType() == Task.TaskType.BreakFrost) {
                    bool brokenAllFrost = true;
                    for (int i = 0; i < Tile.MaxCount.x; i++) {
                        for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {
                            if (Tiles[i, j] != null) {
                                if (Tiles[i, j].GetEffectStatus() == TileEffectStatus.Frosted) {
                                    brokenAllFrost = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (brokenAllFrost) {
                        StartCoroutine(EndLevel(true, false, false));
                    }
                }
                else if (currentLevelData.GetTask().GetTaskType() == Task.TaskType.KillEnemies) {
                    // KillEnemies is met when no enemy remains in the play rows.
                    bool killedAllEnemies = true;
                    for (int i = 0; i < Tile.MaxCount.x; i++) {
                        for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {
                            if (Tiles[i, j] != null) {
                                if (IsTileAnEnemy(Tiles[i, j])) {
                                    killedAllEnemies = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (killedAllEnemies) {
                        StartCoroutine(EndLevel(true, false, false));
                    }
                }
                else if (currentLevelData.GetTask().GetTaskType() == Task.TaskType.Merges) {
                    // Merges is met when each of the five colors has reached its target count.
                    bool mergedAll = true;
                    for (int i = 0; i < 5; i++) {
                        if (Player.ColorsMerged[i] < currentLevelData.GetTask().GetMergeTargets()[i]) {
                            mergedAll = false;
                            break;
                        }
                    }
                    if (mergedAll) {
                        StartCoroutine(EndLevel(true, false, false));
                    }
                }
            }
        }
        ScreenManager.Instance.GameScreen.UpdateObjectiveInfo();
    }

    /// <summary>
    /// Turns tile colliders back on in the play rows; DisableAllTiles turns them off so no touch
    /// reaches a tile while the level is ending.
    /// </summary>
    public void EnableAllTiles() {

        for (int i = 0; i < Tile.MaxCount.x; i++) {
            for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {
                if (Tiles[i, j] != null && Tiles[i, j].GetModel() != null) {
                    Tiles[i, j].GetModel().collider.enabled = true;
                }
            }
        }
    }

    public void DisableAllTiles() {
        for (int i = 0; i < Tile.MaxCount.x; i++) {
            for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {
                if (Tiles[i, j] != null && Tiles[i, j].GetModel() != null) {
                    Tiles[i, j].GetModel().collider.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Triggers every bomb and thunder tile left in the play rows one at a time, waiting 0.2 s and
    /// then until the board settles after each, and repeats the whole pass while any such tile
    /// remains, such as one created by an effect.
    /// </summary>
    private IEnumerator AutoActivatePowerups() {
        for (int x = 0; x < Tile.MaxCount.x; x++) {
            for (int y = ExtraTilesAboveCount; y < Tile.MaxCount.y; y++) {
                if ((Tiles[x, y] != null && Tiles[x, y].GetConfig().type == TileTypes.BombRemover)
                    || (Tiles[x, y] != null && Tiles[x, y].GetConfig().type == TileTypes.Thunder)) {

                    Tiles[x, y].DoEffect();
                    yield return new WaitForSeconds(0.2f);
                    while (TilesAreFalling() || _somethingIsDoingAnEffect) {
                        yield return new WaitForSeconds(0.5f);
                    }
                }
            }
        }
        bool hasPowerup = false;
        for (int x = 0; x < Tile.MaxCount.x; x++) {
            for (int y = ExtraTilesAboveCount; y < Tile.MaxCount.y; y++) {
                if ((Tiles[x, y] != null && Tiles[x, y].GetConfig().type == TileTypes.BombRemover)
                    || (Tiles[x, y] != null && Tiles[x, y].GetConfig().type == TileTypes.Thunder)) {
                    hasPowerup = true;
                    break;
                }
            }
        }
        if (hasPowerup) {
            // The repeat runs as a nested coroutine, so EndLevel waits for every pass.
            yield return StartCoroutine(AutoActivatePowerups());
        }

    }

    /// <summary>
    /// Fires a laser particle from a fixed point toward the target cell; the speed and other values
    /// are handed to its script.
    /// </summary>
    private void ShootColorBonus(GridPosition targetPos) {
        var laser = Instantiate(EndLevelBonusLaserPrefab, new Vector3(-220f, -240f), Quaternion.identity) as GameObject;
        laser.renderer.material.shader = Shader.Find("Mobile/Particles/Additive");
        laser.GetComponent<EndLevelBonusLaserMono>().SetScriptVariables(targetPos, 4000f, 12, 22f);
    }

    /// <summary>
    /// Spends the moves or seconds left after an early win: about nine times in ten each unit fires
    /// a laser at a random tile, otherwise each unit turns a random tile into a thunder, bomb or
    /// thunder shoot tile.
    /// </summary>
    private IEnumerator FinishedLevelBonusCo() {
        if (UnityEngine.Random.value < 0.9f) {
            List<Tile> tilesToChange = new List<Tile>();
            foreach (var tile in Tiles) {
                if (tile != null) {
                    if (tile.GetConfig().type != TileTypes.Generator && tile.GetConfig().type != TileTypes.None && tile.GetConfig().type != TileTypes.Empty) {
                        tilesToChange.Add(tile);
                    }
                }
            }

            // Candidates are every tile that is not a generator, None or Empty; each loop step
            // spends one move, 0.24 s apart.
            if (currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Moves) {
                while (Player.MovesLeft > 0) {
                    if (tilesToChange.Count > 0) {
                        int randomPos = UnityEngine.Random.Range(0, tilesToChange.Count - 1);
                        ShootColorBonus(tilesToChange[randomPos].GetPosition());
                        tilesToChange.RemoveAt(randomPos);
                        CheckAllTilesForFalling();
                    }
                    else {
                        foreach (var tile in Tiles) {
                            if (tile != null) {
                                if (tile.GetConfig().type != TileTypes.Generator && tile.GetConfig().type != TileTypes.None && tile.GetConfig().type != TileTypes.Empty) {
                                    tilesToChange.Add(tile);
                                }
                            }
                        }
                    }
                    // Moves are clamped at 0 so the label never shows a negative count.
                    Player.MovesLeft -= 1;
                    if (Player.MovesLeft < 0) {
                        Player.MovesLeft = 0;
                    }
                    ScreenManager.Instance.GameScreen.Moves.text = Player.MovesLeft.ToString();

                    AudioManagerMono.Instance.PlayExtraMovesSound();
                    yield return new WaitForSeconds(0.24f);
                }
            }
            else if (currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Timed) {

                // Timed levels spend one second per loop step, 0.22 s apart: with 3.4 s left the
                // steps run at 3.4, 2.4, 1.4 and 0.4, and the label ends at 0 after -0.6 is
                // floored and clamped.
                while (Player.TimeLeft > 0) {
                    if (tilesToChange.Count > 0) {
                        int randomPos = UnityEngine.Random.Range(0, tilesToChange.Count - 1);
                        ShootColorBonus(tilesToChange[randomPos].GetPosition());
                        tilesToChange.RemoveAt(randomPos);
                        CheckAllTilesForFalling();
                    }
                    else {
                        foreach (var tile in Tiles) {
                            if (tile != null) {
                                if (tile.GetConfig().type != TileTypes.Generator && tile.GetConfig().type != TileTypes.None && tile.GetConfig().type != TileTypes.Empty) {
                                    tilesToChange.Add(tile);
                                }
                            }
                        }
                    }
                    Player.TimeLeft -= 1;
                    int timeLeftInt = Mathf.FloorToInt(Player.TimeLeft);
                    if (timeLeftInt < 0) {
                        timeLeftInt = 0;
                    }
                    ScreenManager.Instance.GameScreen.Moves.text = String.Format("{0}", timeLeftInt.ToString()); ;

                    AudioManagerMono.Instance.PlayExtraMovesSound();
                    yield return new WaitForSeconds(0.22f);
                }
            }
        }
        else {
            // Powerup conversion path, with the same candidates as the laser path.
            List<Tile> tilesToChange = new List<Tile>();
            foreach (var tile in Tiles) {
                if (tile != null) {
                    if (tile.GetConfig().type != TileTypes.Generator && tile.GetConfig().type != TileTypes.None && tile.GetConfig().type != TileTypes.Empty) {
                        tilesToChange.Add(tile);
                    }
                }
            }
            // One move per converted tile, 0.12 s apart.
            if (currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Moves) {
                while (Player.MovesLeft > 0) {
                    // Once every candidate has been changed, the list is refilled from the board, as
                    // the laser bonus does, so no draw is made from an empty list.
                    if (tilesToChange.Count == 0) {
                        foreach (var tile in Tiles) {
                            if (tile != null && tile.GetConfig().type != TileTypes.Generator && tile.GetConfig().type != TileTypes.None && tile.GetConfig().type != TileTypes.Empty) {
                                tilesToChange.Add(tile);
                            }
                        }
                    }
                    float randValue = UnityEngine.Random.value;
                    int randomPos = UnityEngine.Random.Range(0, tilesToChange.Count - 1);
                    // One draw picks the kind: below 0.2 a thunder (20%), below 0.5 a bomb (30%),
                    // otherwise a thunder shoot (50%).
                    if (randValue < 0.2f) {
                        ManagerMono.OverrideTile(TileTypes.Thunder, tilesToChange[randomPos].GetPosition());
                    }
                    else if (randValue < 0.5f) {
                        // The first color leaves the list before the second is drawn, so the
                        // bomb's two colors differ: drawing 2 first leaves 0, 1, 3 and 4.
                        List<int> randColors = new List<int>() { 0, 1, 2, 3, 4 };
                        int randomIndex = UnityEngine.Random.Range(0, randColors.Count);
                        int randColor1 = randColors[randomIndex];
                        randColors.RemoveAt(randomIndex);
                        int randColor2 = randColors[UnityEngine.Random.Range(0, randColors.Count)];
                        ManagerMono.OverrideTileWithBomb(tilesToChange[randomPos].GetPosition(), randColor1, randColor2);
                    }
                    else {
                        // Each quarter of the draw picks one of (-1, 0), (0, -1), (1, 0) and (0,
                        // 1), so the four directions are equally likely.
                        float randDir = UnityEngine.Random.value;
                        Vector2 randDirection;
                        if (randDir < 0.25f) {
                            randDirection = new Vector2(-1, 0);
                        }
                        else if (randDir < 0.5f) {
                            randDirection = new Vector2(0, -1);
                        }
                        else if (randDir < 0.75f) {
                            randDirection = new Vector2(1, 0);
                        }
                        else {
                            randDirection = new Vector2(0, 1);
                        }
                        ManagerMono.OverrideTileWithThunderShoot(tilesToChange[randomPos].GetPosition(), randDirection);
                    }
                    // The changed tile leaves the list, so each cell is changed at most once until
                    // the list is refilled.
                    tilesToChange.RemoveAt(randomPos);
                    Player.MovesLeft -= 1;
                    if (Player.MovesLeft < 0) {
                        Player.MovesLeft = 0;
                    }
                    ScreenManager.Instance.GameScreen.Moves.text = Player.MovesLeft.ToString();

                    yield return new WaitForSeconds(0.12f);
                }
            }
            else if (currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Timed) {
                // Same conversion for timed levels, one second per tile.
                while (Player.TimeLeft > 0) {
                    // Once every candidate has been changed, the list is refilled from the board, as
                    // the laser bonus does, so no draw is made from an empty list.
                    if (tilesToChange.Count == 0) {
                        foreach (var tile in Tiles) {
                            if (tile != null && tile.GetConfig().type != TileTypes.Generator && tile.GetConfig().type != TileTypes.None && tile.GetConfig().type != TileTypes.Empty) {
                                tilesToChange.Add(tile);
                            }
                        }
                    }
                    float randValue = UnityEngine.Random.value;
                    int randomPos = UnityEngine.Random.Range(0, tilesToChange.Count - 1);
                    if (randValue < 0.2f) {
                        ManagerMono.OverrideTile(TileTypes.Thunder, tilesToChange[randomPos].GetPosition());
                    }
                    else if (randValue < 0.5f) {
                        List<int> randColors = new List<int>() { 0, 1, 2, 3, 4 };
                        int randomIndex = UnityEngine.Random.Range(0, randColors.Count);
                        int randColor1 = randColors[randomIndex];
                        randColors.RemoveAt(randomIndex);
                        int randColor2 = randColors[UnityEngine.Random.Range(0, randColors.Count)];
                        ManagerMono.OverrideTileWithBomb(tilesToChange[randomPos].GetPosition(), randColor1, randColor2);
                    }
                    else {
                        float randDir = UnityEngine.Random.value;
                        Vector2 randDirection;
                        if (randDir < 0.25f) {
                            randDirection = new Vector2(-1, 0);
                        }
                        else if (randDir < 0.5f) {
                            randDirection = new Vector2(0, -1);
                        }
                        else if (randDir < 0.75f) {
                            randDirection = new Vector2(1, 0);
                        }
                        else {
                            randDirection = new Vector2(0, 1);
                        }
                        ManagerMono.OverrideTileWithThunderShoot(tilesToChange[randomPos].GetPosition(), randDirection);
                    }
                    tilesToChange.RemoveAt(randomPos);
                    Player.TimeLeft -= 1;
                    int timeLeftInt = Mathf.FloorToInt(Player.TimeLeft);
                    if (timeLeftInt < 0) {
                        timeLeftInt = 0;
                    }
                    ScreenManager.Instance.GameScreen.Moves.text = String.Format("{0}", timeLeftInt.ToString());

                    yield return new WaitForSeconds(0.12f);
                }
            }
        }
    }

    /// <summary>
    /// Lets the player buy extra moves only once per attempt; reset by BeginPlayingLevel on move
    /// levels.
    /// </summary>
    private bool hasUsedExtraMovesOnce = false;
    /// <summary>
    /// Ends the level: locks input, waits for the board, cancels a chosen powerup, runs the bonus
    /// after an early win, fires the bombs and thunders left, waits again, then shows the loss, the
    /// success screen with stars saved, or the extra moves offer.
    /// </summary>
    public IEnumerator EndLevel(bool completedObjectiveEarly, bool failedLevelFromNoMovesLeft, bool failedLevelFromLeech) {
        AudioManagerMono.Instance.EndLevelSound();

        // Set first so removal follow-ups and the clock stop acting while the end sequence runs.
        LevelHasEnded = true;
        DisableAllTiles();
        ScreenManager.Instance.GameScreen.DisableButtons();
        ScreenManager.Instance.GameScreen.DisableGameInventory();

        while (TilesAreFalling() || _somethingIsDoingAnEffect) {
            yield return new WaitForFixedUpdate();
        }
        // Clears any half-chosen powerup and its highlights before the bonus changes tiles.
        PowerupCancelled();

        if (completedObjectiveEarly) {
            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(FinishedLevelBonusCo());
        }

        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(AutoActivatePowerups());
        yield return new WaitForSeconds(0.3f);

        while (TilesAreFalling() || _somethingIsDoingAnEffect) {
            yield return new WaitForFixedUpdate();
        }
        // A leech or no-moves failure loses at once, with no star check or extra moves offer.
        if (failedLevelFromLeech || failedLevelFromNoMovesLeft) {
            LostLevel();
        }
        else {
            yield return new WaitForSeconds(0.5f);
            int starsEarned;
            // HasCompletedTask returns the stars earned for the points and merges; 0 means the
            // task failed.
            if ((starsEarned = currentLevelData.GetTask().HasCompletedTask(Player.Points, Player.ColorsMerged)) > 0) {
                SaveLevelData(CurrentLevel, starsEarned, Player.Points, Player.MovesLeft, 1);
                ScreenManager.Instance.EndLevelSuccessScreen.FadeIn(starsEarned);
            }
            else {
                // A failed task may still lead to extra moves on a move level.
                PromptForExtraMoves();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Offers extra moves once per attempt on move levels, with BuyExtraMoves and LostLevel as the
    /// two outcomes; every other case is a loss.
    /// </summary>
    private void PromptForExtraMoves() {
        if (!hasUsedExtraMovesOnce) {
            if (currentLevelData.GetTask().GetTaskLimiter() == Task.TaskLimiter.Moves) {
                ScreenManager.Instance.ExtraMovesScreen.ShowPanel(BuyExtraMoves, LostLevel);
            }
            else {
                LostLevel();
            }
        }
        else {
            LostLevel();
        }
    }

    /// <summary>
    /// 50 coins reopen the level with 7 moves: the end flag clears and tiles, buttons, inventory
    /// and play mode come back; with fewer coins the coin pack purchase starts instead.
    /// </summary>
    private void BuyExtraMoves() {
        if (Player.Coins >= COST_FOR_EXTRA_MOVES) {
            hasUsedExtraMovesOnce = true;
            LevelHasEnded = false;
            EnableAllTiles();
            ScreenManager.Instance.GameScreen.EnableButtons();
            ScreenManager.Instance.GameScreen.EnableGameInventory();
            ScreenManager.Instance.ExtraMovesScreen.Hide();
            Player.MovesLeft = 7;
            ScreenManager.Instance.GameScreen.Moves.text = Player.MovesLeft.ToString();
            AudioManagerMono.Instance.PlayExtraMovesSound();
            Player.RemoveCoins(COST_FOR_EXTRA_MOVES);
            IsPlayMode = true;
        }
        else {
            IAPManager.PurchaseCoinsPack2();
        }
    }

    /// <summary>
    /// Costs a life and shows the failure screen.
    /// </summary>
    private void LostLevel() {
        TimeManager.Instance.RemoveALife();
        ScreenManager.Instance.EndLevelFailedScreen.FadeIn();
    }

    public void AddItemToGameInventoryGrid(InventoryItem inventoryItem) {
        StartCoroutine(AddItemToGameInventoryGridCo(inventoryItem));
    }

    /// <summary>
    /// Adds an entry named GameInventoryItem{id} with the Inventory{id} sprite and an X count; the
    /// name is how highlighting, removal and lookup find it.
    /// </summary>
    private IEnumerator AddItemToGameInventoryGridCo(InventoryItem inventoryItem) {
        var go = NGUITools.AddChild(GameInventoryGrid.gameObject, _gameInventoryItemPrefab);
        go.transform.FindChild("Image").GetComponent<UISprite>().spriteName = "Inventory" + inventoryItem.GetPowerupID();
        go.transform.FindChild("Image").GetComponent<UISprite>().Update();
        go.transform.FindChild("Amount").GetComponent<UILabel>().text = "X" + inventoryItem.GetAmount();
        go.transform.FindChild("ImageHighlighted").GetComponent<UISprite>().enabled = false;

        go.transform.name = "GameInventoryItem" + inventoryItem.GetPowerupID();
        // Waits for the end of the frame so the grid lays out the new child once it exists.
        yield return new WaitForEndOfFrame();
        GameInventoryGrid.Reposition();
    }

    public void AddItemToObjectivesInventoryGrid(InventoryItem inventoryItem) {
        StartCoroutine(AddItemToObjectivesInventoryGridCo(inventoryItem));
    }

    /// <summary>
    /// Same as the in-game entry but for the objectives grid, skipped when that grid is missing.
    /// </summary>
    private IEnumerator AddItemToObjectivesInventoryGridCo(InventoryItem inventoryItem) {
        if (ObjectivesInventoryGrid != null) {
            var go = NGUITools.AddChild(ObjectivesInventoryGrid.gameObject, _objectivesInventoryItemPrefab);
            go.transform.FindChild("Image").GetComponent<UISprite>().spriteName = "Inventory" + inventoryItem.GetPowerupID();
            go.transform.FindChild("Image").GetComponent<UISprite>().Update();
            go.transform.FindChild("Amount").GetComponent<UILabel>().text = "X" + inventoryItem.GetAmount();
            go.transform.name = "ObjectivesInventoryItem" + inventoryItem.GetPowerupID();
            yield return new WaitForEndOfFrame();
            ObjectivesInventoryGrid.Reposition();
        }
    }

    public void RemoveItemFromGameInventoryGrid(int powerupNumber) {
        StartCoroutine(RemoveItemFromGameInventoryGridCo(powerupNumber));
    }

    /// <summary>
    /// Destroys every in-game entry named for the id.
    /// </summary>
    private IEnumerator RemoveItemFromGameInventoryGridCo(int powerupNumber) {
        for (int i = 0; i < GameInventoryGrid.transform.childCount; i++) {
            if (GameInventoryGrid.transform.GetChild(i).name == "GameInventoryItem" + powerupNumber) {
                NGUITools.Destroy(GameInventoryGrid.transform.GetChild(i).gameObject);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Returns the first in-game entry named for the id, or null when there is none.
    /// </summary>
    public GameObject GetItemObjectFromGameInventory(int powerupNumber) {
        for (int i = 0; i < GameInventoryGrid.transform.childCount; i++) {
            if (GameInventoryGrid.transform.GetChild(i).name == "GameInventoryItem" + powerupNumber) {
                return GameInventoryGrid.transform.GetChild(i).gameObject;
            }
        }
        return null;

    }

    public void ClearGrid(UIGrid grid, float delay = -1) {
        StartCoroutine(ClearGridCo(grid, delay));
    }

    /// <summary>
    /// Destroys every child of grid, after delay seconds when delay is positive; a null grid is
    /// ignored. The children stay counted until Unity carries out the destruction after the update
    /// loop.
    /// </summary>
    private IEnumerator ClearGridCo(UIGrid grid, float delay = -1) {
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }
        if (grid != null) {
            foreach (Transform child in grid.transform) {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Adds an entry for every powerup with a positive count, walking the inventory from last to
    /// first; reposition also scrolls the view back to its start.
    /// </summary>
    public void PopulateGameInventoryGrid(bool reposition) {
        if (GameInventoryGrid != null) {
            for (int i = Player.Inventory.GetItems().Count - 1; i >= 0; i--) {
                if (Player.Inventory.GetItems()[i].GetAmount() > 0) {
                    AddItemToGameInventoryGrid(Player.Inventory.GetItems()[i]);
                }
            }
            GameInventoryGrid.Reposition();
            if (reposition) {
                GameInventoryScrollview.ResetPosition();
            }
        }
    }

    public void RepositionGameInventoryGrid() {
        GameInventoryGrid.Reposition();
    }

    public void PopulateObjectivesInventoryGrid() {
        StartCoroutine(PopulateObjectivesInventoryGridCo());
    }

    private IEnumerator ClearObjectivesGridCo() {
        foreach (Transform child in ObjectivesInventoryGrid.transform) {
            Destroy(child.gameObject);
        }
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Clears the objectives grid, waits one physics step for the destroyed children to go, adds
    /// the entries, waits again, then lays out the grid and resets its scroll.
    /// </summary>
    private IEnumerator PopulateObjectivesInventoryGridCo() {
        if (ObjectivesInventoryGrid != null) {
            yield return StartCoroutine(ClearObjectivesGridCo());
            for (int i = Player.Inventory.GetItems().Count - 1; i >= 0; i--) {
                if (Player.Inventory.GetItems()[i].GetAmount() > 0) {
                    AddItemToObjectivesInventoryGrid(Player.Inventory.GetItems()[i]);
                }
            }
            yield return new WaitForFixedUpdate();
            ObjectivesInventoryGrid.Reposition();
            ObjectivesInventoryScrollview.ResetPosition();
        }
    }

    /// <summary>
    /// Prepares a level without building tiles: picks its data, resets the player, sets the limits,
    /// creates the level object, parses the layout and spawn weights, and sizes the board;
    /// LoadLevelTiles must follow.
    /// </summary>
    public void LoadLevelData(int levelNumber) {

        // Get Current Level Data
        currentLevelData = AllLevelData[levelNumber];
        CurrentLevel = levelNumber;

        Player.Reset();
        _timedLevelHasBegun = false;
        
        // Moves and time come from the level's task; whichever limit the level does not use stays
        // -1.
        Player.MovesLeft = currentLevelData.GetTask().GetMovesAllowed();
        Player.TimeLeft = currentLevelData.GetTask().GetTimeAllowed();
        // The level object is tracked so RemoveLevelObjectCo can destroy it on retry or exit.
        _currentLevelObject = Instantiate(Resources.Load("Prefabs/Level/Level") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;

        // Clears tiles kept from a drag in the previous level.
        TileMono.TilesDraggedOver.Clear();

        // Load layout file
        TextAsset layoutData = (TextAsset)Resources.Load("LevelFiles/Layouts/Layout" + (levelNumber + 1).ToString(), typeof(TextAsset));
        TextAsset taData = (TextAsset)Resources.Load("LevelFiles/Data/Data" + (levelNumber + 1).ToString(), typeof(TextAsset));

        // Every layout is 7 columns by 10 rows.
        GridPosition layoutSize = new GridPosition(7, 10);

        string[] allLayoutLines = new string[layoutSize.y];

        int layoutLineIndex = 0;
        // Splits the layout into lines at each newline without keeping it; the file holds ten
        // lines of seven comma-separated codes.
        for (int j = 0; j < layoutData.text.Length; j++) {
            if (layoutData.text[j] == '\n') {
                layoutLineIndex++;
            }
            else {
                allLayoutLines[layoutLineIndex] += layoutData.text[j];
            }
        }

        Tile.TileLayoutArray = new string[layoutSize.x, layoutSize.y];

        List<string> allLayoutLinesList = new List<string>(allLayoutLines);
        allLayoutLinesList.Reverse();
        for (int j = 0; j < allLayoutLinesList.Count; j++) {
            string[] singleLayoutLine = allLayoutLinesList[j].Split(',');

            for (int i = 0; i < singleLayoutLine.Length; i++) {
                Tile.TileLayoutArray[i, j] = singleLayoutLine[i];
            }
        }

        // Randomly shuffle all of the layout
        for (int i = 0; i < Tile.TileLayoutArray.GetLength(0); i++) {
            // Shuffles only rows 0 to 8 of this array, which become Tiles rows 1 to 9; the first
            // line of the file stays in place.
            for (int j = Tile.TileLayoutArray.GetLength(1) - ExtraTilesAboveCount - 1; j >= 0; j--) {
                // Cells with these codes stay where they are; every other cell, such as o and the
                // lowercase forms d, w, v, b, s, l and f1 to f4, can be swapped with another
                // movable cell.
                if (Tile.TileLayoutArray[i, j] == "-"
                    || Tile.TileLayoutArray[i, j] == "F1"
                    || Tile.TileLayoutArray[i, j] == "F2"
                    || Tile.TileLayoutArray[i, j] == "F3"
                    || Tile.TileLayoutArray[i, j] == "F4"
                    || Tile.TileLayoutArray[i, j] == "x"
                    || Tile.TileLayoutArray[i, j] == "G"
                    || Tile.TileLayoutArray[i, j] == "D"
                    || Tile.TileLayoutArray[i, j] == "W"
                    || Tile.TileLayoutArray[i, j] == "V"
                    || Tile.TileLayoutArray[i, j] == "B"
                    || Tile.TileLayoutArray[i, j] == "S"
                    || Tile.TileLayoutArray[i, j] == "L") {
                    continue;
                }
                // For example, an o at (2, 3) drawing (5, 0), which holds a lowercase d, swaps the
                // two so the d now sits at (2, 3).
                string swap = Tile.TileLayoutArray[i, j];
                int randomX = UnityEngine.Random.Range(0, Tile.TileLayoutArray.GetLength(0));
                int randomY = UnityEngine.Random.Range(0, Tile.TileLayoutArray.GetLength(1) - ExtraTilesAboveCount);

                if (Tile.TileLayoutArray[randomX, randomY] != "-" &&
                Tile.TileLayoutArray[randomX, randomY] != "F1" &&
                Tile.TileLayoutArray[randomX, randomY] != "F2" &&
                Tile.TileLayoutArray[randomX, randomY] != "F3" &&
                Tile.TileLayoutArray[randomX, randomY] != "F4" &&
                Tile.TileLayoutArray[randomX, randomY] != "x" &&
                Tile.TileLayoutArray[randomX, randomY] != "G" &&
                Tile.TileLayoutArray[randomX, randomY] != "D" &&
                Tile.TileLayoutArray[randomX, randomY] != "W" &&
                Tile.TileLayoutArray[randomX, randomY] != "V" &&
                Tile.TileLayoutArray[randomX, randomY] != "B" &&
                Tile.TileLayoutArray[randomX, randomY] != "S" &&
                Tile.TileLayoutArray[randomX, randomY] != "L") {
                    Tile.TileLayoutArray[i, j] = Tile.TileLayoutArray[randomX, randomY];
                    Tile.TileLayoutArray[randomX, randomY] = swap;
                }
                else {
                    // When the drawn cell holds a fixed code, j is raised so the loop visits the
                    // same cell again with a new draw.
                    j++;
                }
            }
        }

        // The data file is split again, keeping newlines, to read the spawn lines.
        string[] allDataLines = new string[LevelDataLinesCounts];
        int dataLineIndex = 0;
        for (int j = 0; j < taData.text.Length; j++) {
            allDataLines[dataLineIndex] += taData.text[j];
            if (taData.text[j] == '\n') {
                dataLineIndex++;
            }
        }

        // Up to ten spawn weights, read in file order.
        float[] normalTileSpawnProbabilities = new float[10];
        int spawnLineCount = 0;

        for (int j = 0; j < allDataLines.Length; j++) {
            
            if (allDataLines[j][0] == '#') {
                continue;
            }

            string[] segments = allDataLines[j].Split('|');

            // Spawn lines have the form spawn|x|p, and only p is used.
            if (segments[0].Equals("spawn")) {
                // Parsed with the invariant culture so a dot decimal works in every locale;
                // trailing white space, such as the kept newline, is accepted.
                normalTileSpawnProbabilities[spawnLineCount++] = Single.Parse(segments[2], System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        // Turns the weights into running totals: spawn values 0.5, 0.3 and 0.2 give 0.5, 0.8 and
        // 1.0, and later entries stay at 1.0; Tile.TileTypesCount must be at least ten.
        TileSpawnProbabilities = new float[Tile.TileTypesCount];
        float runningTotal = 0;
        for (int i = 0; i < normalTileSpawnProbabilities.Length; i++) {
            runningTotal += normalTileSpawnProbabilities[i];
            TileSpawnProbabilities[i] = runningTotal;
        }

        // A fresh board and position grid replace the previous level's.
        Tiles = new Tile[layoutSize.x, layoutSize.y];
        TileWorldPositions = new Vector3[layoutSize.x, layoutSize.y];

        // One fall step is one tile plus its vertical gap.
        Tile.FallDistance = Tile.TileDimensions + Tile.TileOffset.y;
        // Set last; the loops in LoadLevelTiles and the board scans in this class rely on it.
        Tile.MaxCount = new GridPosition(layoutSize.x, layoutSize.y);
    }

    /// <summary>
    /// Builds a tile for every layout code and draws the grid line background behind every cell
    /// except x and G, then checks patterns and starts play; with a positive delay the build runs
    /// later through LoadLevelTilesDelayCo.
    /// </summary>
    public void LoadLevelTiles(float delay = -1) {
        if (delay > 0) {
            StartCoroutine(LoadLevelTilesDelayCo(delay));
        }
        else {
            for (int i = 0; i < Tile.MaxCount.x; i++) {
                for (int j = 0; j < Tile.MaxCount.y; j++) {

                    // Tiles row 9 - j lies j steps of TileDimensions + TileOffset.y from
                    // TileStartPos.y, and column i lies i steps of TileDimensions + TileOffset.x
                    // from TileStartPos.x.
                    TileWorldPositions[i, Tile.MaxCount.y - j - 1] = new Vector3(Tile.TileStartPos.x + ((Tile.TileDimensions + Tile.TileOffset.x) * i), Tile.TileStartPos.y + ((Tile.TileDimensions + Tile.TileOffset.y) * j), 0);

                    // Codes: o NormalTile, - WallTile, x NoTile, D BlackDeathTile, W WildOneTile,
                    // V VintageTile, G GeneratorTile, F1 to F4 frosted NormalTile, B
                    // BlackHoleTile, S SuperTile, L LeechTile; letter codes other than o, x and G
                    // work in either case.
                    switch (Tile.TileLayoutArray[i, j]) {
                        case "o":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new NormalTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "-":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new WallTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "x":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new NoTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            break;
                        case "D":
                        case "d":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new BlackDeathTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "W":
                        case "w":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new WildOneTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "V":
                        case "v":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new VintageTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "G":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new GeneratorTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            break;
                        // F1 to F4 give frost strength 2, 4, 6 and 8 in that order.
                        case "F1":
                        case "f1":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new NormalTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            Tiles[i, Tile.MaxCount.y - j - 1].FrostTheTile(2);
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "F2":
                        case "f2":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new NormalTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            Tiles[i, Tile.MaxCount.y - j - 1].FrostTheTile(4);
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "F3":
                        case "f3":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new NormalTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            Tiles[i, Tile.MaxCount.y - j - 1].FrostTheTile(6);
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "F4":
                        case "f4":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new NormalTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            Tiles[i, Tile.MaxCount.y - j - 1].FrostTheTile(8);
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "B":
                        case "b":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new BlackHoleTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "S":
                        case "s":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new SuperTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                        case "L":
                        case "l":
                            Tiles[i, Tile.MaxCount.y - j - 1] = new LeechTile(TileWorldPositions[i, Tile.MaxCount.y - j - 1], Quaternion.identity, Tile.TileDimensions, new GridPosition(i, Tile.MaxCount.y - j - 1));
                            ScreenManager.Instance.GameScreen.DrawGridLineBgSegment(TileWorldPositions[i, Tile.MaxCount.y - j - 1], i, j);
                            break;
                    }
                }
            }
            // Checks for patterns already on the fresh board before input opens.
            CheckAllTilesForPatterns();
            BeginPlayingLevel();
        }
    }

    /// <summary>
    /// Builds after the delay and plays the enter sound half a second later; the immediate path
    /// plays no sound.
    /// </summary>
    private IEnumerator LoadLevelTilesDelayCo(float delay) {
        yield return new WaitForSeconds(delay);
        LoadLevelTiles();
        yield return new WaitForSeconds(0.5f);
        AudioManagerMono.Instance.PlayEnterLevelSound();
    }

    public void RemoveLevelObject() {
        StartCoroutine(RemoveLevelObjectCo());
    }

    /// <summary>
    /// Destroy takes effect later in the frame, so the loop waits until Unity reports the object
    /// gone before callers continue.
    /// </summary>
    private IEnumerator RemoveLevelObjectCo() {
        while (_currentLevelObject != null) {
            Destroy(_currentLevelObject);
            IsInALevel = false;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Loads shared assets once in Awake; paths are relative to a Resources folder.
    /// </summary>
    private void LoadPrefabsFromResources() {
        PrefabTile = (GameObject)Resources.Load("Prefabs/PrefabTile");
        PlacePowerupEffectPrefab = (GameObject)Resources.Load("Prefabs/Particles/PlacePowerupEffect");
        GameAtlas = Resources.Load("Atlases/ColorinoGameAtlas", typeof(UIAtlas)) as UIAtlas;
        _objectivesInventoryItemPrefab = (GameObject)Resources.Load("Prefabs/Powerups/ObjectivesInventoryItem");
        _gameInventoryItemPrefab = (GameObject)Resources.Load("Prefabs/Powerups/GameInventoryItem");
        ThunderTileTex = (Texture)Resources.Load("Sources/NewSources/GameTiles/Thunder");
        ThunderShootTileTex = (Texture)Resources.Load("Sources/NewSources/GameTiles/ThunderShoot");
        ThunderTex = (Texture)Resources.Load("Sources/NewSources/UITextures/ThunderHelpImage");
        ThunderShootTex = (Texture)Resources.Load("Sources/NewSources/UITextures/ThunderShootParticleTex");
        WildOneTrailTex = (Texture)Resources.Load("Sources/Current/WildOneTrail");
        WildOneEffectPrefab = (GameObject)Resources.Load("Prefabs/Particles/WildOneEffect1");
        EndLevelBonusLaserPrefab = (GameObject)Resources.Load("Prefabs/Particles/EndLevelBonusLaser");
    }

    /// <summary>
    /// Quitting in the middle of a level that has not ended costs a life, except during the
    /// tutorial.
    /// </summary>
    private void OnApplicationQuit() {
        if (IsInALevel && !LevelHasEnded && !TutorialManager.instance.isInTutorial) {
            TimeManager.Instance.RemoveALife();
        }
    }

    /// <summary>
    /// Instance comes first so the player setup below can already use the static helpers.
    /// </summary>
    private void Awake() {
        Instance = this;

        PoolManager = GetComponent<PoolManagerMono>();

        _myCamera = Camera.main;
        LoadPrefabsFromResources();
        InitialisePlayer();
    }

    /// <summary>
    /// Finds the grids and scroll views by the fixed child names under the game and objectives
    /// screens.
    /// </summary>
    public void AssignGridObjects() {
        GameInventoryGrid = ScreenManager.Instance.GameScreen.GameObject.transform.FindChild("InventoryScrollView").transform.FindChild("GameInventoryGrid").GetComponent<UIGrid>();
        GameInventoryScrollview = ScreenManager.Instance.GameScreen.GameObject.transform.FindChild("InventoryScrollView").GetComponent<UIScrollView>();
        ObjectivesInventoryGrid = ScreenManager.Instance.ObjectivesScreen.GameObject.transform.FindChild("ObjectivesScrollView").transform.FindChild("ObjectivesInventoryGrid").GetComponent<UIGrid>();
        ObjectivesInventoryScrollview = ScreenManager.Instance.ObjectivesScreen.GameObject.transform.FindChild("ObjectivesScrollView").GetComponent<UIScrollView>();
    }

    #endregion Helper Functions

    #region Debug Functions

    /// <summary>
    /// Runs the pattern check for every normal tile in the play rows without stopping at the first
    /// hit, and returns whether any was found.
    /// </summary>
    public static bool CheckAllTilesForPatterns() {

        bool foundAPattern = false;
        for (int i = 0; i < Tile.MaxCount.x; i++) {
            for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {
                if (Tiles[i, j] != null) {
                    if (Tiles[i, j].GetConfig().type == TileTypes.Normal) {
                        if (Tile.CheckPatterns(Tiles[i, j].GetPosition())) {
                            foundAPattern = true;
                        }
                    }
                }
            }
        }
        return foundAPattern;
    }

    /// <summary>
    /// Counts the normal tiles in the play rows that have a move; CheckForNoMovesLeftCo treats 0 as
    /// a loss.
    /// </summary>
    public static int CheckAllTilesForMovesLeft() {

        int movesLeft = 0;

        for (int i = 0; i < Tile.MaxCount.x; i++) {
            for (int j = ExtraTilesAboveCount; j < Tile.MaxCount.y; j++) {
                if (Tiles[i, j] != null) {
                    if (Tiles[i, j].GetConfig().type == TileTypes.Normal) {
                        if (Tile.CheckForMoves(Tiles[i, j].GetPosition())) {
                            movesLeft++;
                        }
                    }
                }
            }
        }
        return movesLeft;
    }

    #endregion Debug Functions
}
