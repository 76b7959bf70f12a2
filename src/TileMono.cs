/*
 * Handles input and animation for one board tile, while all tiles share a single drag chain
 * through static fields. A press on a draggable tile starts the chain. OnDrag appends orthogonal
 * neighbours with matching rotation parity and records each step vector. On release,
 * CheckDragGradientsAgainstPatterns fuses, recolours or rewards the chain through ManagerMono,
 * Player and AchievementManager, and then ResetDraggedTiles restores flags and sprite names. A tap
 * with no chain instead rotates the tile, selects it for a Changer or Thunder action, or fires a
 * Thunder or BombRemover effect. FixedUpdate and the coroutines animate falling, landing, fading
 * and quarter turns, and a landing tile triggers the column fuse check. SetTile must run before
 * the tile is pressed or rotated, because those paths read the cached tile and transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TileMono : MonoBehaviour 
{
    /// <summary>
    /// Static, so only one rotation runs at a time across every tile. RotateTile sets it for its
    /// three steps, and OnPress will not start a drag while it or TileIsShrinking is set.
    /// </summary>
    public static bool TileIsBeingRotated;
    public static bool TileIsShrinking;
    /// <summary>
    /// True from a press on a draggable tile until release or ResetDraggedTiles. OnDrag only
    /// extends the chain while it is set, and a rejected step clears it, so nothing more joins
    /// during that gesture.
    /// </summary>
    public static bool IsInDragMode;

    public static List<Tile> CurrentFallingTiles = new List<Tile>();
    /// <summary>
    /// The chain of the current drag, in order. Index 0 is the pressed tile, and the last entry is
    /// the target that the other tiles are pulled toward and where results appear. It is shared by
    /// every tile, so only one chain exists at a time.
    /// </summary>
    public static List<Tile> TilesDraggedOver = new List<Tile>();
    /// <summary>
    /// Holds one step vector per tile added after the first, so it has TilesDraggedOver.Count - 1
    /// entries. AddTileToDraggedTiles defines the sign of each component.
    /// </summary>
    public static List<Vector2> DragGradients = new List<Vector2>();
    //Initiating our manager
    private ManagerMono manager;

    //Helper objects for dragging
    public static Dictionary<List<Vector2>, SimplePatternTypes> DragPatterns = new Dictionary<List<Vector2>, SimplePatternTypes>(new Vector2EqualityComparer())
    {
        {new List<Vector2>{new Vector2(1, 0)},SimplePatternTypes.R},
        {new List<Vector2>{new Vector2(-1, 0)},SimplePatternTypes.L},
        {new List<Vector2>{new Vector2(0, 1)},SimplePatternTypes.U},
        {new List<Vector2>{new Vector2(0, -1)},SimplePatternTypes.D}
    };

    //Regular patterns
    public enum SimplePatternTypes
    {
        /// <summary>
        /// R, L, U and D are the values DragPatterns returns for the single-step gradients (1,0),
        /// (-1,0), (0,1) and (0,-1).
        /// </summary>
        R,
        L,
        U,
        D
    }

    //Complex Patterns
    public enum ComplexPatternTypes
    {
        DoubleFuse,
        LFuse,
        FourFuse,
        HorizontalFuse,
        SuperFuse,
        SimpleFuse,
        TripleFuse
    }

    //When moving a tile
    public bool IsRotating;

    /// <summary>
    /// Set by Glow; cleared by ResetGlow and at the start of RotateTile.
    /// </summary>
    public bool IsGlowing;

    public bool IsFalling;

    /// <summary>
    /// Marks this tile as already in the current chain, so OnDrag does not add it twice.
    /// ResetDraggedTiles clears it on every chained tile.
    /// </summary>
    public bool gotTouchedWhileInDragMode;

    /// <summary>
    /// Cached by SetTile, so SetTile must run before RotateTile turns the tile.
    /// </summary>
    private Transform myTransform;
    /// <summary>
    /// The game-side tile this component drives. It is set by SetTile and read by every handler,
    /// and FixedUpdate does nothing until it is set.
    /// </summary>
    private Tile tile;

    //Used for setting tiles in motion when hovering over them
    private bool gotPressedDown;
    private bool isGlowingUp;

    //For rendering effects based on linked tiles
    public List<Tile> LinkedTo = new List<Tile>();

    /// <summary>
    /// Lets DragPatterns look up a list of step vectors by its contents rather than by list
    /// reference, because DragGradients is never one of the key objects.
    /// </summary>
    private class Vector2EqualityComparer : IEqualityComparer<List<Vector2>>
    {
        /// <summary>
        /// Walks the indices of v2 and reports a match as soon as one index holds equal x and y in
        /// both lists. For one-step lists this means the single vectors must be identical.
        /// </summary>
        public bool Equals(List<Vector2> v1, List<Vector2> v2)
        {
            for (int i = 0; i < v2.Count; i++)
            {
                if (v1[i].x == v2[i].x & v1[i].y == v2[i].y)
                {
                    return true;
                }
            }
            return false;
        }
        public int GetHashCode(List<Vector2> steps)
        {
            int calculatedHash = 0;
            // A single step hashes to (int)x ^ (int)y. Both (1,0) and (0,1) give 1, and both
            // (-1,0) and (0,-1) give -1, so Equals is what separates each of those pairs.
            if (steps.Count == 1)
            {
                calculatedHash = (int)steps[0].x ^ (int)steps[0].y;
            }
            else
            {
                // Longer lists fold in each step. The running value is multiplied by 3 or -4
                // depending on the sign of x, then by 5 or -6 depending on the sign of y, and x ^
                // (y * 12) is added, since * binds before ^. For [(1,0),(0,1)]: 0 stays 0, and
                // adding 1 gives 1. Then 1 * -4 * -6 = 24, and adding 0 ^ 12 = 12 gives 36.
                for (int i = 0; i < steps.Count; i++)
                {
                    //This for even placing
                    if (steps[i].x < 0)
                    {
                        calculatedHash *= 3;
                    }
                    else
                    {
                        calculatedHash *= -4;
                    }
                    if (steps[i].y < 0)
                    {
                        calculatedHash *= 5;
                    }
                    else
                    {
                        calculatedHash *= -6;
                    }

                    calculatedHash += (int)steps[i].x ^ (int)steps[i].y * 12;
                }
            }


            // For an int, GetHashCode returns the value itself, so this returns calculatedHash
            // unchanged.
            return calculatedHash.GetHashCode();
        }
    }

    /// <summary>
    /// Called from FixedUpdate when a falling tile lands. It scans the tile's column in both
    /// directions, collects every adjacent pair of normal, effect-free tiles that Tile.CanFuseTiles
    /// rates 2, and fuses them all at once with rewards and points. It returns false whether or not
    /// anything fused.
    /// </summary>
    public static bool CheckForInstantFuseOnFall(GridPosition position)
    {
        Tile tile = ManagerMono.Tiles[position.x, position.y];
        // Only a normal, effect-free landing tile can start a fuse; for any other tile the method
        // returns at once.
        if (tile != null && tile.IsNormalTile() && tile.IsNotUnderEffect())
        {
            // A set is used because the landing tile and the inner tiles each belong to two pairs
            // but must be removed only once.
            HashSet<Tile> fusedTiles = new HashSet<Tile>();

            // Walks down the y index, pairing row i with row i - 1. The scan stops at
            // ExtraTilesAboveCount, at row 0, or at an empty or None tile. A pair whose lower tile
            // is missing, non-normal or under an effect is passed over without stopping.
            for (int i = position.y; i >= ManagerMono.ExtraTilesAboveCount; i--)
            {
                if (i - 1 >= 0)
                {
                    Tile tileAtPos = ManagerMono.Tiles[position.x, i];

                    if (tileAtPos == null || tileAtPos.GetConfig().type == TileTypes.None)
                        break;

                    Tile belowTileAtPos = ManagerMono.Tiles[position.x, i - 1];

                    if (tileAtPos != null && belowTileAtPos != null)
                    {
                        if (tileAtPos.IsNormalTile() && belowTileAtPos.IsNormalTile() && tileAtPos.IsNotUnderEffect() && belowTileAtPos.IsNotUnderEffect())
                        {
                            // The first eligible pair that cannot fuse ends the scan in this
                            // direction, so only an unbroken run through the landing tile is
                            // collected.
                            if (Tile.CanFuseTiles(tileAtPos, belowTileAtPos) == 2)
                            {
                                fusedTiles.Add(tileAtPos);
                                fusedTiles.Add(belowTileAtPos);
                            }
                            else
                                break;
                        }
                    }
                }

            }

            // The same scan upward, pairing row i with row i + 1 and ending at the top row,
            // Tile.MaxCount.y - 1.
            for (int i = position.y; i < Tile.MaxCount.y; i++)
            {
                if (i + 1 < Tile.MaxCount.y)
                {
                    Tile tileAtPos = ManagerMono.Tiles[position.x, i];

                    if (tileAtPos == null || tileAtPos.GetConfig().type == TileTypes.None)
                        break;

                    Tile aboveTileAtPos = ManagerMono.Tiles[position.x, i + 1];

                    if (tileAtPos != null && aboveTileAtPos != null)
                    {
                        if (tileAtPos.IsNormalTile() && aboveTileAtPos.IsNormalTile() && tileAtPos.IsNotUnderEffect() && aboveTileAtPos.IsNotUnderEffect())
                        {
                            if (Tile.CanFuseTiles(tileAtPos, aboveTileAtPos) == 2)
                            {
                                fusedTiles.Add(tileAtPos);
                                fusedTiles.Add(aboveTileAtPos);
                            }
                            else
                                break;
                        }
                    }

                }
            }

            if (fusedTiles.Count > 0)
            {
                List<Tile> fusedTilesList = fusedTiles.ToList();
                // Random.Range with int bounds excludes the upper bound, so any index of the list
                // can be chosen. That tile's position becomes lastPos for any power-up, and the
                // same index is passed to RemoveTiles.
                int randomIndex = Random.Range(0, fusedTilesList.Count);
                // Because tiles are collected in pairs, the list has at least two entries, which
                // SpawnPowerupsFromTileFusing relies on when it reads tiles[1]. Four or more tiles
                // give a power-up and return false. Two or three tiles return true.
                bool shouldClearMoves = SpawnPowerupsFromTileFusing(fusedTilesList[randomIndex].GetPosition(), fusedTilesList);


                AchievementManager.AddToMergedAchievementTotal(fusedTilesList);

                for (int i = 0; i < fusedTilesList.Count; i++)
                {
                    // Each fused tile scores a random 50 to 99 points at its world position.
                    // Unlike drag fuses, this ignores the tile's PointsMultiplier.
                    Player.AddPoints(Random.Range(50, 100), true, ManagerMono.TileWorldPositions[fusedTilesList[i].GetPosition().x, fusedTilesList[i].GetPosition().y]);
                }

                ManagerMono.RemoveTiles(fusedTilesList, 0.25f, shouldClearMoves, randomIndex);
            }
        }

        return false;
    }

    /// <summary>
    /// Pulls every tile except the last toward the last one with a Glow sprite, then picks a reward
    /// by chain length. Six or more tiles make a Thunder tile at lastPos. Exactly five tiles double
    /// points and shoot thunder. Exactly four make a bomb. Two or three make nothing. It returns
    /// true only when nothing was made, and callers pass that value to RemoveTiles.
    /// </summary>
    private static bool SpawnPowerupsFromTileFusing(GridPosition lastPos, List<Tile> tiles = null)
    {
        bool shouldClearMoves = true;
        int color1, color2;
        //Spawn power-ups when having more then 3 tiles
        if (tiles == null)
        {
            // With no list given, the current drag chain is used.
            tiles = TilesDraggedOver;
        }
        // Callers in this class pass chains of at least two tiles. The tiles[1] lookup and the
        // second-to-last tile below both depend on that.
        for (int i = 0; i < tiles.Count - 1; i++)
        {
            MoveTileTowardsPosition(tiles[i], tiles[tiles.Count - 1].GetPosition());
            tiles[i].GetSprite().spriteName += "Glow";
        }
        // A super tile holds no colours, so a chain that starts on it takes them from the next tile.
        Tile colorTile = tiles[0].IsSuperTile() ? tiles[1] : tiles[0];
        if (tiles.Count > 5)
        {
            // With six or more tiles no colour is read, so colorTile goes unused on this path.
            ManagerMono.OverrideTile(TileTypes.Thunder, lastPos);
            shouldClearMoves = false;
        }
        else if (tiles.Count > 4)
        {
            // When slot 0 holds -1, slots 1 and 3 supply the two colours; otherwise slots 0 and 2
            // do. The bomb branch below makes the same choice.
            if (colorTile.GetConfig().colors[0].id == -1)
            {
                color1 = colorTile.GetConfig().colors[1].id;
                color2 = colorTile.GetConfig().colors[3].id;
            }
            else
            {
                color1 = colorTile.GetConfig().colors[0].id;
                color2 = colorTile.GetConfig().colors[2].id;
            }
            // A five-tile chain triggers two actions: first double points for the two colours at
            // the last tile, then a thunder shot at lastPos.
            ManagerMono.Instance.ActivateDoublePoints(tiles[tiles.Count - 1], color1, color2);

            //Get starting pos of the throw
            Vector2 dragVector = new Vector2((tiles[tiles.Count - 1].GetPosition().x - tiles[tiles.Count - 2].GetPosition().x), (tiles[tiles.Count - 1].GetPosition().y - tiles[tiles.Count - 2].GetPosition().y));
            // The throw direction is the chain's final step, last tile minus second-to-last. A
            // chain ending with a move from (2,3) to (3,3) throws along (1,0).
            ManagerMono.OverrideTileWithThunderShoot(lastPos, dragVector);

            shouldClearMoves = false;
        }
        else if (tiles.Count > 3)
        {
            if (colorTile.GetConfig().colors[0].id == -1)
            {
                color1 = colorTile.GetConfig().colors[1].id;
                color2 = colorTile.GetConfig().colors[3].id;
            }
            else
            {
                color1 = colorTile.GetConfig().colors[0].id;
                color2 = colorTile.GetConfig().colors[2].id;
            }
            // A four-tile chain overrides lastPos with a bomb carrying the two chosen colours.
            ManagerMono.OverrideTileWithBomb(lastPos, color1, color2);
            shouldClearMoves = false;
        }
        return shouldClearMoves;
    }

    private static void MoveTileTowardsPosition(Tile tile, GridPosition gridPos)
    {
        // A static method has no component of its own to run a coroutine on, so the manager
        // instance hosts it.
        ManagerMono.Instance.StartCoroutine(MoveTileTowardsPositionCo(tile, gridPos));
    }

    /// <summary>
    /// Steps the tile's model toward the target slot by at most 30 units per fixed update, stops
    /// early if the model disappears, and finally snaps it exactly onto the slot.
    /// </summary>
    private static IEnumerator MoveTileTowardsPositionCo(Tile tile, GridPosition gridPos)
    {
        if (tile.GetModel() != null)
        {
            if (tile.GetModel().transform.localPosition != ManagerMono.TileWorldPositions[gridPos.x, gridPos.y])
            {
                // The model is read again on every step because the tile can be removed while it
                // is travelling.
                while (tile.GetModel() != null && tile.GetModel().transform.localPosition != ManagerMono.TileWorldPositions[gridPos.x, gridPos.y])
                {
                    tile.GetModel().transform.localPosition = Vector3.MoveTowards(tile.GetModel().transform.localPosition, ManagerMono.TileWorldPositions[gridPos.x, gridPos.y], 30f);
                    yield return new WaitForFixedUpdate();
                }
                if (tile.GetModel() != null)
                {
                    tile.GetModel().transform.localPosition = ManagerMono.TileWorldPositions[gridPos.x, gridPos.y];
                }
            }
        }
        yield return null;
    }

    //To know which patterns to check for false positives
    private static bool CheckDragGradientsAgainstPatterns()
    {
        // During the bomb-fusing tutorial step, chains shorter than four tiles never fuse. Four is
        // the length that produces a bomb in SpawnPowerupsFromTileFusing.
        if (TutorialManager.instance.isInTutorial && TutorialManager.instance.tutorialState == TutorialManager.TutorialState.FusingBomb && TilesDraggedOver.Count < 4)
            return false;

        if (TilesDraggedOver.Count < 2)
            return false;
        // A super tile anywhere in the chain skips the direction lookup and goes straight to the
        // pairwise test.
        for (int i = 0; i < TilesDraggedOver.Count; i++)
        {
            if (TilesDraggedOver[i].IsSuperTile())
            {
                return CheckAllOtherPatterns();
            }
        }

        // A one-step gradient, meaning a two-tile chain, matches the key holding the same vector.
        // That case takes the rotation-aware colour checks in CheckComplexPatterns.
        if (DragPatterns.ContainsKey(DragGradients))
        {
            //Better check with the complex pattern types
            SimplePatternTypes simplePattern = DragPatterns[DragGradients];

            // An odd rotation value on the first tile selects orientation 0, and an even one
            // selects orientation 1. With no super tile in the chain, OnDrag has kept every tile
            // on that same parity.
            if (((int)TilesDraggedOver[0].GetConfig().rotation) % 2 != 0)
            {
                return CheckComplexPatterns(0, simplePattern);
            }
            else
            {
                return CheckComplexPatterns(1, simplePattern);
            }
        }
        else
        {
            // Chains that match no single-step key fall back to the pairwise test.
            if (TilesDraggedOver.Count > 1)
            {
                if (((int)TilesDraggedOver[0].GetConfig().rotation) % 2 != 0)
                {
                    return CheckAllOtherPatterns();
                }
                else
                {
                    return CheckAllOtherPatterns();
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Validates the chain pair by pair, passing over any pair that involves a super tile. For each
    /// other pair the rotation parities must match, the tiles must share a column or a row, and
    /// slots 0 and 2 must hold the same ids in both. On success it scores the chain, spawns any
    /// power-up at the last tile, records the merge, removes the chain and returns true.
    /// </summary>
    private static bool CheckAllPatternsWithSuperBlock()
    {
        for (int i = 0; i < TilesDraggedOver.Count - 1; i++)
        {
            if (TilesDraggedOver[i].IsSuperTile() || TilesDraggedOver[i + 1].IsSuperTile())
                continue;

            if (((int)TilesDraggedOver[i].GetConfig().rotation) % 2 != ((int)TilesDraggedOver[i + 1].GetConfig().rotation) % 2)
            {
                return false;
            }

            // Same x means vertical neighbours and same y means horizontal ones. Both directions
            // and both parities compare the same two slots.
            if (TilesDraggedOver[i].GetPosition().x == TilesDraggedOver[i + 1].GetPosition().x)
            {
                //the up-down direction
                //Check if top part is the same
                //Check if bottom part is the same

                if ((int)TilesDraggedOver[i].GetConfig().rotation % 2 == 0)
                {
                    if (TilesDraggedOver[i].GetConfig().colors[0].id != TilesDraggedOver[i + 1].GetConfig().colors[0].id || TilesDraggedOver[i].GetConfig().colors[2].id != TilesDraggedOver[i + 1].GetConfig().colors[2].id)
                    {
                        return false;
                    }
                }
                else
                {
                    if (TilesDraggedOver[i].GetConfig().colors[0].id != TilesDraggedOver[i + 1].GetConfig().colors[0].id || TilesDraggedOver[i].GetConfig().colors[2].id != TilesDraggedOver[i + 1].GetConfig().colors[2].id)
                    {
                        return false;
                    }
                }
            }
            else if (TilesDraggedOver[i].GetPosition().y == TilesDraggedOver[i + 1].GetPosition().y)
            {
                //the left-right direction
                //Check if left part is the same
                //Check if right part is the same

                if (TilesDraggedOver[i].GetConfig().colors[0].id != TilesDraggedOver[i + 1].GetConfig().colors[0].id || TilesDraggedOver[i].GetConfig().colors[2].id != TilesDraggedOver[i + 1].GetConfig().colors[2].id)
                {
                    return false;
                }
            }
            else
            {
                // Tiles that share neither a row nor a column cannot be neighbours, so the chain
                // is refused.
                return false;
            }
        }

        //Add points
        for (int i = 0; i < TilesDraggedOver.Count; i++)
        {
            // Scoring rises along the chain. Super tiles get a fixed ScoreForFusingSuperTile, and
            // the first two other tiles get 50 times their multiplier. From index 2 on, tile i
            // gets i * 50 times its multiplier, so the fourth tile (i = 3) with multiplier 2
            // scores 300.
            if (TilesDraggedOver[i].IsSuperTile())
            {
                Player.AddPoints(ManagerMono.ScoreForFusingSuperTile, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
            }
            else
            {
                if (i < 2)
                {
                    //Points depend on multiplyers
                    Player.AddPoints(50 * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                }
                else
                {
                    //the more points you get
                    Player.AddPoints(i * 50 * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                }
            }
        }

        // The power-up is decided before removal, and its return value becomes RemoveTiles' last
        // argument.
        bool shouldClearMoves = SpawnPowerupsFromTileFusing(TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition());

        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, shouldClearMoves);

        return true;
    }

    /// <summary>
    /// Accepts the chain only when Tile.CanFuseTiles returns 2 for every consecutive pair. All
    /// pairs are checked before any side effect. After that it scores, rewards, records and removes
    /// the chain the same way as CheckAllPatternsWithSuperBlock, then returns true.
    /// </summary>
    private static bool CheckAllOtherPatterns()
    {
        //Checks wether vertical or horizontal
        for (int i = 0; i < TilesDraggedOver.Count - 1; i++)
        {
            if (Tile.CanFuseTiles(TilesDraggedOver[i], TilesDraggedOver[i + 1]) != 2)
            {
                return false;
            }
        }

        //Add points
        for (int i = 0; i < TilesDraggedOver.Count; i++)
        {
            // With three plain tiles of multiplier 1, the chain earns 50 + 50 + 100 = 200 points.
            if (TilesDraggedOver[i].IsSuperTile())
            {
                Player.AddPoints(ManagerMono.ScoreForFusingSuperTile, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
            }
            else
            {
                if (i < 2)
                {
                    //Points depend on multiplyers
                    Player.AddPoints(50 * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                }
                else
                {
                    //the more points you get
                    Player.AddPoints(i * 50 * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                }
            }
        }

        // Any power-up appears at the last dragged tile, the one the others are pulled toward.
        bool shouldClearMoves = SpawnPowerupsFromTileFusing(TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition());


        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, shouldClearMoves);

        return true;
    }

    /// <summary>
    /// Pulls every chained tile except the last toward the last one and gives each a Glow sprite.
    /// The last tile stays in place as the fuse target.
    /// </summary>
    private static void MoveTilesDraggedOverTowardsEndTile()
    {
        for (int i = 0; i < TilesDraggedOver.Count - 1; i++)
        {
            MoveTileTowardsPosition(TilesDraggedOver[i], TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition());
            TilesDraggedOver[i].GetSprite().spriteName += "Glow";
        }
    }

    /// <summary>
    /// Compares only the first two chained tiles, using the colour slots that meet for the drag
    /// direction. A full match removes the tiles with ScoreForSameColorTileFuse points. A half
    /// match overrides the last tile's slot with a new normal tile and scores
    /// ScoreForDifferentColorTileFuse. The new tile is built from the end tile's remaining colour
    /// and the first tile's unmatched colour. Returns false when neither case applies.
    /// </summary>
    private static bool CheckComplexPatterns(int orientation, SimplePatternTypes simplePattern)
    {
        //Due to id pre defined things we need to inverse vertical/horizontal orientations
        if (orientation == 0)
        {
            // Orientation 0 (odd rotation) compares slots 0 and 2 straight across for horizontal
            // steps and crossed for vertical steps.
            switch (simplePattern)
            {
                case SimplePatternTypes.R:
                case SimplePatternTypes.L:
                    // Particles fly up and to the right for R, up and to the left for L.
                    Vector2 particleVelocity = simplePattern == SimplePatternTypes.R ? new Vector2(200, 200) : new Vector2(-200, 200);
                    // Both slots match, so the chain is removed with true as the last argument and
                    // no new tile is made.
                    if (TilesDraggedOver[0].GetConfig().colors[0].id == TilesDraggedOver[1].GetConfig().colors[0].id &&
                        TilesDraggedOver[0].GetConfig().colors[2].id == TilesDraggedOver[1].GetConfig().colors[2].id)
                    {
                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        MoveTilesDraggedOverTowardsEndTile();

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, true);

                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForSameColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        return true;
                    }
                    else if (TilesDraggedOver[0].GetConfig().colors[0].id == TilesDraggedOver[1].GetConfig().colors[0].id)
                    {
                        //Add to last's tile snd freed
                        int endColor = TilesDraggedOver[TilesDraggedOver.Count - 1].GetConfig().colors[2].id;
                        // Only slot 0 matches, so the new tile takes the end tile's slot 2 and the
                        // first tile's slot 2. For example, dragging ids [2,_,5,_] right onto
                        // [2,_,7,_] overrides the end slot with arguments 0, 7, 5.
                        int colorToAdd = TilesDraggedOver[0].GetConfig().colors[2].id;

                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);


                        PoolManagerMono.Instance.SpawnBreakTileParticles(TilesDraggedOver[0].GetSpriteBaseName(), ManagerMono.TileWorldPositions[TilesDraggedOver[0].GetPosition().x, TilesDraggedOver[0].GetPosition().y], particleVelocity);
                        AudioManagerMono.Instance.PlayCreateNewTileSound();
                        MoveTilesDraggedOverTowardsEndTile();

                        // The third argument is 0 in every orientation-0 branch and 1 in every
                        // orientation-1 branch.
                        ManagerMono.OverrideTile(TileTypes.Normal, TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition(), 0, endColor, colorToAdd);

                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForDifferentColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        // The chain is removed with false as the last argument after its end slot
                        // has been overridden.
                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, false);
                        return true;
                    }
                    else if (TilesDraggedOver[0].GetConfig().colors[2].id == TilesDraggedOver[1].GetConfig().colors[2].id)
                    {
                        // The mirror case: only slot 2 matches, so the two slot-0 colours form the
                        // new tile, the first tile's colour first.
                        int endColor = TilesDraggedOver[TilesDraggedOver.Count - 1].GetConfig().colors[0].id;
                        int colorToAdd = TilesDraggedOver[0].GetConfig().colors[0].id;
                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        PoolManagerMono.Instance.SpawnBreakTileParticles(TilesDraggedOver[0].GetSpriteBaseName(), ManagerMono.TileWorldPositions[TilesDraggedOver[0].GetPosition().x, TilesDraggedOver[0].GetPosition().y], particleVelocity);
                        AudioManagerMono.Instance.PlayCreateNewTileSound();
                        MoveTilesDraggedOverTowardsEndTile();

                        ManagerMono.OverrideTile(TileTypes.Normal, TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition(), 0, colorToAdd, endColor);

                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForDifferentColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, false);
                        return true;
                    }
                    break;
                case SimplePatternTypes.U:
                    // In this orientation, vertical steps compare crossed slots: the first tile's
                    // slot 0 against the second's slot 2, and its slot 2 against the second's slot
                    // 0.
                    if (TilesDraggedOver[0].GetConfig().colors[0].id == TilesDraggedOver[1].GetConfig().colors[2].id &&
                    TilesDraggedOver[0].GetConfig().colors[2].id == TilesDraggedOver[1].GetConfig().colors[0].id)
                    {
                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        MoveTilesDraggedOverTowardsEndTile();

                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForSameColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, true);

                        return true;
                    }
                    else if (TilesDraggedOver[0].GetConfig().colors[0].id == TilesDraggedOver[1].GetConfig().colors[2].id &&
                    TilesDraggedOver[0].GetConfig().colors[2].id != TilesDraggedOver[1].GetConfig().colors[0].id)
                    {
                        // Only the first crossed pair matches, so the first tile's slot 2 and the
                        // end tile's slot 0 form the new tile.
                        int colorToAdd = TilesDraggedOver[0].GetConfig().colors[2].id;
                        int endColor = TilesDraggedOver[TilesDraggedOver.Count - 1].GetConfig().colors[0].id;

                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);


                        // Particles start at the first tile and fly straight up at 400.
                        PoolManagerMono.Instance.SpawnBreakTileParticles(TilesDraggedOver[0].GetSpriteBaseName(), ManagerMono.TileWorldPositions[TilesDraggedOver[0].GetPosition().x, TilesDraggedOver[0].GetPosition().y], new Vector2(0, 400f));
                        AudioManagerMono.Instance.PlayCreateNewTileSound();
                        MoveTilesDraggedOverTowardsEndTile();


                        ManagerMono.OverrideTile(TileTypes.Normal, TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition(), 0, colorToAdd, endColor);
                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForDifferentColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, false);
                        return true;
                    }
                    break;
                case SimplePatternTypes.D:
                    // Uses the same crossed full-match test as U.
                    if (TilesDraggedOver[0].GetConfig().colors[0].id == TilesDraggedOver[1].GetConfig().colors[2].id &&
                        TilesDraggedOver[0].GetConfig().colors[2].id == TilesDraggedOver[1].GetConfig().colors[0].id)
                    {
                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        MoveTilesDraggedOverTowardsEndTile();

                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForSameColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, true);
                        return true;
                    }
                    else if (TilesDraggedOver[0].GetConfig().colors[2].id == TilesDraggedOver[1].GetConfig().colors[0].id &&
                        TilesDraggedOver[0].GetConfig().colors[0].id != TilesDraggedOver[1].GetConfig().colors[2].id)
                    {
                        // Only the first tile's slot 2 matches the second's slot 0, so the end
                        // tile's slot 2 and the first tile's slot 0 form the new tile, end colour
                        // first. Particles rise slowly from the second tile.
                        int endColor = TilesDraggedOver[TilesDraggedOver.Count - 1].GetConfig().colors[2].id;
                        int colorToAdd = TilesDraggedOver[0].GetConfig().colors[0].id;

                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        PoolManagerMono.Instance.SpawnBreakTileParticles(TilesDraggedOver[0].GetSpriteBaseName(), ManagerMono.TileWorldPositions[TilesDraggedOver[1].GetPosition().x, TilesDraggedOver[1].GetPosition().y], new Vector2(0, 50f));
                        AudioManagerMono.Instance.PlayCreateNewTileSound();
                        MoveTilesDraggedOverTowardsEndTile();


                        ManagerMono.OverrideTile(TileTypes.Normal, TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition(), 0, endColor, colorToAdd);
                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForDifferentColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, false);
                        return true;
                    }
                    break;
            }
        }
        else
        {
            // Orientation 1 (even rotation) uses slots 1 and 3: crossed for horizontal steps,
            // straight across for vertical steps.
            switch (simplePattern)
            {
                case SimplePatternTypes.R:
                    // Full match: the first tile's slot 1 equals the second's slot 3, and its slot
                    // 3 equals the second's slot 1.
                    if (TilesDraggedOver[0].GetConfig().colors[1].id == TilesDraggedOver[1].GetConfig().colors[3].id &&
                        TilesDraggedOver[0].GetConfig().colors[3].id == TilesDraggedOver[1].GetConfig().colors[1].id)
                    {
                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        MoveTilesDraggedOverTowardsEndTile();
                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForSameColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, true);
                        return true;
                    }
                    else if (TilesDraggedOver[0].GetConfig().colors[1].id == TilesDraggedOver[1].GetConfig().colors[3].id &&
                        TilesDraggedOver[0].GetConfig().colors[3].id != TilesDraggedOver[1].GetConfig().colors[1].id)
                    {
                        // Only the first tile's slot 1 matches the second's slot 3, so the end
                        // tile's slot 1 and the first tile's slot 3 form the new tile, end colour
                        // first.
                        int endColor = TilesDraggedOver[TilesDraggedOver.Count - 1].GetConfig().colors[1].id;
                        int colorToAdd = TilesDraggedOver[0].GetConfig().colors[3].id;

                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        PoolManagerMono.Instance.SpawnBreakTileParticles(TilesDraggedOver[0].GetSpriteBaseName(), ManagerMono.TileWorldPositions[TilesDraggedOver[1].GetPosition().x, TilesDraggedOver[1].GetPosition().y], new Vector2(200, 200));
                        AudioManagerMono.Instance.PlayCreateNewTileSound();
                        MoveTilesDraggedOverTowardsEndTile();


                        ManagerMono.OverrideTile(TileTypes.Normal, TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition(), 1, endColor, colorToAdd);
                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForDifferentColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, false);
                        return true;
                    }
                    break;
                case SimplePatternTypes.L:
                    // The same crossed test as R, written from the other side.
                    if (TilesDraggedOver[0].GetConfig().colors[3].id == TilesDraggedOver[1].GetConfig().colors[1].id &&
                        TilesDraggedOver[0].GetConfig().colors[1].id == TilesDraggedOver[1].GetConfig().colors[3].id)
                    {
                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        MoveTilesDraggedOverTowardsEndTile();

                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForSameColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, true);
                        return true;
                    }
                    else if (TilesDraggedOver[0].GetConfig().colors[3].id == TilesDraggedOver[1].GetConfig().colors[1].id &&
                        TilesDraggedOver[0].GetConfig().colors[1].id != TilesDraggedOver[1].GetConfig().colors[3].id)
                    {
                        // Only the first tile's slot 3 matches the second's slot 1, so the first
                        // tile's slot 1 and the end tile's slot 3 form the new tile, first tile's
                        // colour first.
                        int colorToAdd = TilesDraggedOver[0].GetConfig().colors[1].id;
                        int endColor = TilesDraggedOver[TilesDraggedOver.Count - 1].GetConfig().colors[3].id;

                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        PoolManagerMono.Instance.SpawnBreakTileParticles(TilesDraggedOver[0].GetSpriteBaseName(), ManagerMono.TileWorldPositions[TilesDraggedOver[1].GetPosition().x, TilesDraggedOver[1].GetPosition().y], new Vector2(-200, 200));
                        AudioManagerMono.Instance.PlayCreateNewTileSound();
                        MoveTilesDraggedOverTowardsEndTile();


                        ManagerMono.OverrideTile(TileTypes.Normal, TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition(), 1, colorToAdd, endColor);
                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForDifferentColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, false);
                        return true;
                    }
                    break;
                case SimplePatternTypes.U:
                case SimplePatternTypes.D:
                    // Particles rise fast for U and slowly for D.
                    Vector2 directionVec = simplePattern == SimplePatternTypes.U ? new Vector2(0, 400) : new Vector2(0, 50);
                    // Vertical steps in this orientation compare slots 1 and 3 straight across.
                    if (TilesDraggedOver[0].GetConfig().colors[1].id == TilesDraggedOver[1].GetConfig().colors[1].id &&
                        TilesDraggedOver[0].GetConfig().colors[3].id == TilesDraggedOver[1].GetConfig().colors[3].id)
                    {
                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        MoveTilesDraggedOverTowardsEndTile();

                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForSameColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, true);
                        return true;
                    }
                    else if (TilesDraggedOver[0].GetConfig().colors[3].id == TilesDraggedOver[1].GetConfig().colors[3].id)
                    {
                        // Only slot 3 matches, so both slot-1 colours form the new tile, end
                        // colour first.
                        int endColor = TilesDraggedOver[TilesDraggedOver.Count - 1].GetConfig().colors[1].id;
                        int colorToAdd = TilesDraggedOver[0].GetConfig().colors[1].id;

                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        PoolManagerMono.Instance.SpawnBreakTileParticles(TilesDraggedOver[0].GetSpriteBaseName(), ManagerMono.TileWorldPositions[TilesDraggedOver[0].GetPosition().x, TilesDraggedOver[0].GetPosition().y], directionVec);
                        AudioManagerMono.Instance.PlayCreateNewTileSound();
                        MoveTilesDraggedOverTowardsEndTile();

                        ManagerMono.OverrideTile(TileTypes.Normal, TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition(), 1, endColor, colorToAdd);
                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForDifferentColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, false);
                        return true;
                    }
                    else if (TilesDraggedOver[0].GetConfig().colors[1].id == TilesDraggedOver[1].GetConfig().colors[1].id)
                    {
                        // Only slot 1 matches, so both slot-3 colours form the new tile, first
                        // tile's colour first.
                        int endColor = TilesDraggedOver[TilesDraggedOver.Count - 1].GetConfig().colors[3].id;
                        int colorToAdd = TilesDraggedOver[0].GetConfig().colors[3].id;

                        AchievementManager.AddToMergedAchievementTotal(TilesDraggedOver);

                        PoolManagerMono.Instance.SpawnBreakTileParticles(TilesDraggedOver[0].GetSpriteBaseName(), ManagerMono.TileWorldPositions[TilesDraggedOver[0].GetPosition().x, TilesDraggedOver[0].GetPosition().y], directionVec);
                        AudioManagerMono.Instance.PlayCreateNewTileSound();
                        MoveTilesDraggedOverTowardsEndTile();

                        ManagerMono.OverrideTile(TileTypes.Normal, TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition(), 1, colorToAdd, endColor);
                        for (int i = 0; i < TilesDraggedOver.Count; i++)
                        {
                            Player.AddPoints(ManagerMono.ScoreForDifferentColorTileFuse * TilesDraggedOver[i].PointsMultiplier, true, ManagerMono.TileWorldPositions[TilesDraggedOver[i].GetPosition().x, TilesDraggedOver[i].GetPosition().y]);
                        }

                        ManagerMono.RemoveTiles(TilesDraggedOver, 0.25f, false);
                        return true;
                    }
                    break;
            }

        }

        // Reached when no branch matched, so OnPress calls no Player.UseMove.
        return false;
    }

    //To setup
    void Start()
    {
        // Finds the manager by its tag once. TileWasPressed forwards Changer and Thunder
        // selections to it.
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<ManagerMono>();
    }

    //To check if linked tile is the same
    private bool IsLinkedToTile(Tile tile)
    {
        // Compares by reference, so only the very same Tile object in LinkedTo counts.
        for (int i = 0; i < LinkedTo.Count; i++)
        {
            if (LinkedTo[i] == tile)
            {
                return true;
            }
        }
        return false;
    }

    //To setup values
    public void SetTile(Tile tile)
    {
        this.tile = tile;
        // Caches the transform that RotateTile turns.
        myTransform = transform;
    }

    public void Glow()
    {
        IsGlowing = true;
    }

    public void ResetGlow()
    {
        IsGlowing = false;
    }

    /// <summary>
    /// A press in the normal state starts a chain when no tile is rotating or shrinking and this
    /// tile is a normal or super tile with no effect. Thunder and BombRemover tiles only record the
    /// press, and so do normal tiles in the two selection states. A release in the normal state, on
    /// an effect-free tile during a drag, tests the chain, calls Player.UseMove on a successful
    /// fuse and resets the chain.
    /// </summary>
    private void OnPress(bool onMouseDown)
    {
        if (ManagerMono.CanTouchTiles())
        {
            if (!ManagerMono.LevelHasEnded)
            {
                if (onMouseDown)
                {
                    if (ManagerMono.InGameState == InGameStates.Normal)
                    {
                        if (!TileIsShrinking && !TileIsBeingRotated)
                        {
                            if (tile.GetConfig().type == TileTypes.Normal || tile.IsSuperTile())
                            {
                                //If tile is not under effect then dragging is allowed
                                if (tile.GetEffectStatus() == TileEffectStatus.None)
                                {
                                    gotPressedDown = true;
                                    IsInDragMode = true;
                                    AudioManagerMono.Instance.PlayDraggedTileSound();
                                    // The pressed tile becomes index 0 of the chain, and OnDrag
                                    // never adds it again.
                                    TilesDraggedOver.Add(tile);

                                    gotTouchedWhileInDragMode = true;
                                    tile.GetSprite().spriteName = tile.GetSprite().spriteName + "Glow";
                                }
                            }
                            else if (tile.GetConfig().type == TileTypes.Thunder)
                            {
                                gotPressedDown = true;
                            }
                            else if (tile.GetConfig().type == TileTypes.BombRemover)
                            {
                                gotPressedDown = true;
                            }
                        }
                    }
                    else if (ManagerMono.InGameState == InGameStates.ChangerSelectTile || ManagerMono.InGameState == InGameStates.PlacingThunder)
                    {
                        if (tile.GetConfig().type == TileTypes.Normal)
                        {
                            gotPressedDown = true;
                        }
                    }
                }
                else
                {
                    if (ManagerMono.InGameState == InGameStates.Normal)
                    {
                        //If tile is not under effect then dragging is allowed
                        if (tile.GetEffectStatus() == TileEffectStatus.None)
                        {
                            gotPressedDown = false;
                            if (IsInDragMode)
                            {
                                IsInDragMode = false;
                                // CheckDragGradientsAgainstPatterns performs the fuse itself; its
                                // result only decides whether a move is used.
                                if (CheckDragGradientsAgainstPatterns())
                                {
                                    Player.UseMove();
                                }
                                // Resetting must come after the check, because the check reads
                                // TilesDraggedOver and DragGradients and this call clears them.
                                ResetDraggedTiles();
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Tries to extend the chain with the tile under the pointer. A tile already in the chain, or
    /// the first tile, is ignored. Otherwise the tile must be a normal or super tile with no effect
    /// and orthogonally next to the last chained tile. Unless either tile is super, it must also
    /// share the last tile's rotation parity. Failing any of these resets the whole chain.
    /// </summary>
    private void OnDrag()
    {
        if (UICamera.hoveredObject != null)
        {
            if (UICamera.hoveredObject.tag == "Tile")
            {
                // The hovered tile is the candidate; this component only supplies the current drag
                // state.
                TileMono tileMono = UICamera.hoveredObject.GetComponent<TileMono>();


                if (ManagerMono.InGameState == InGameStates.Normal)
                {
                    if (ManagerMono.CanTouchTiles())
                    {
                        if (!ManagerMono.LevelHasEnded)
                        {
                            if (IsInDragMode)
                            {
                                if (tileMono.tile.GetConfig().type == TileTypes.Normal || tileMono.tile.IsSuperTile())
                                {
                                    //If tile is not under effect then dragging is allowed
                                    if (tileMono.tile.GetEffectStatus() == TileEffectStatus.None)
                                    {
                                        if (!tileMono.gotTouchedWhileInDragMode)
                                        {
                                            if (TilesDraggedOver[0] != tileMono.tile)
                                            {
                                                GridPosition lastTilePosDraggedOn = TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition();

                                                // With the last chained tile at (3,4), only (3,5),
                                                // (3,3), (2,4) and (4,4) qualify. A diagonal such as
                                                // (4,5) or a jump such as (3,6) resets the chain.
                                                GridPosition tilePos = tileMono.tile.GetPosition();
                                                //If newest tile has right position
                                                if ((tilePos.x == lastTilePosDraggedOn.x && (tilePos.y == lastTilePosDraggedOn.y + 1 || tilePos.y == lastTilePosDraggedOn.y - 1)) ||
                                                    (tilePos.y == lastTilePosDraggedOn.y && (tilePos.x == lastTilePosDraggedOn.x + 1 || tilePos.x == lastTilePosDraggedOn.x - 1)))
                                                {
                                                    // Matching parity with the last tile means that,
                                                    // without super tiles, every tile in a chain shares
                                                    // one parity. A super tile on either side waives the
                                                    // rule.
                                                    if ((((int)tileMono.tile.GetConfig().rotation) % 2 == ((int)TilesDraggedOver[TilesDraggedOver.Count - 1].GetConfig().rotation) % 2) || tileMono.tile.IsSuperTile() || TilesDraggedOver[TilesDraggedOver.Count - 1].IsSuperTile())
                                                    {
                                                        AddTileToDraggedTiles(tileMono);
                                                    }
                                                    else
                                                    {
                                                        // Resetting also clears IsInDragMode, so no more
                                                        // tiles join until the next press.
                                                        ResetDraggedTiles();
                                                    }
                                                }
                                                else
                                                {
                                                    ResetDraggedTiles();
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Hovering a tile that is under an effect, or is not
                                        // normal or super, ends the chain.
                                        ResetDraggedTiles();
                                    }
                                }
                                else
                                {
                                    ResetDraggedTiles();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    //Performs move
    private void OnClick()
    {
        // Treats the press as a tap only when the chain holds fewer than two tiles. In the normal
        // state any effect-free tile qualifies. In the Changer and Thunder selection states the
        // tile must also have recorded the press in OnPress.
        if (ManagerMono.CanTouchTiles())
        {
            if (!ManagerMono.LevelHasEnded)
            {
                if (ManagerMono.InGameState == InGameStates.Normal)
                {
                    //If tile is not under effect then dragging is allowed
                    if (tile.GetEffectStatus() == TileEffectStatus.None && TilesDraggedOver.Count < 2)
                    {
                        TileWasPressed();
                    }
                }
                else if (ManagerMono.InGameState == InGameStates.ChangerSelectTile)
                {
                    if (tile.GetEffectStatus() == TileEffectStatus.None && gotPressedDown && TilesDraggedOver.Count < 2)
                    {
                        TileWasPressed();
                    }
                }
                else if (ManagerMono.InGameState == InGameStates.PlacingThunder)
                {
                    if (tile.GetEffectStatus() == TileEffectStatus.None && gotPressedDown && TilesDraggedOver.Count < 2)
                    {
                        TileWasPressed();
                    }
                }
            }
        }
    }

    /// <summary>
    /// A normal tile rotates clockwise in the normal state, or is handed to the manager as the
    /// Changer or Thunder target. Thunder and BombRemover tiles fire their effect and call
    /// Player.UseMove in any state that reaches here.
    /// </summary>
    private void TileWasPressed()
    {
        switch (tile.GetConfig().type)
        {
            case TileTypes.Normal:
                switch (ManagerMono.InGameState)
                {
                    //When the tile is being clicked and not being dragged and not under effect
                    case InGameStates.Normal:
                        //Rotate tile
                        bool clockwise = true;
                        tile.RotateTile(clockwise);
                        break;
                    case InGameStates.ChangerSelectTile:
                        manager.SelectedTileForChanger(tile.GetPosition());
                        break;
                    case InGameStates.PlacingThunder:
                        manager.SelectedTileForThunder(tile.GetPosition());
                        break;
                }
                break;
            //Apply effect on tile
            case TileTypes.Thunder:
            case TileTypes.BombRemover:
                tile.DoEffect();
                Player.UseMove();
                break;
        }
    }

    /// <summary>
    /// Undoes a chain. It clears each tile's press and chain flags, cuts the last four characters
    /// off each sprite name (the length of the Glow suffix), empties both lists and leaves drag
    /// mode. Names shorter than four characters are left alone, so Remove never receives a negative
    /// index.
    /// </summary>
    public static void ResetDraggedTiles()
    {
        for (int i = 0; i < TilesDraggedOver.Count; i++)
        {
            TilesDraggedOver[i].GetScript().gotPressedDown = false;
            TilesDraggedOver[i].GetScript().gotTouchedWhileInDragMode = false;

            if (TilesDraggedOver[i].GetSprite().spriteName.Length - 4 >= 0)
            {
                TilesDraggedOver[i].GetSprite().spriteName = TilesDraggedOver[i].GetSprite().spriteName.Remove(TilesDraggedOver[i].GetSprite().spriteName.Length - 4);
            }
        }
        // Both lists are cleared together, so DragGradients never outlives the chain it describes.
        TilesDraggedOver.Clear();
        DragGradients.Clear();
        IsInDragMode = false;
    }

    /// <summary>
    /// Appends the hovered tile, marks it, adds the Glow suffix and records the step from the
    /// previous tile.
    /// </summary>
    private void AddTileToDraggedTiles(TileMono draggedTileMono)
    {
        AudioManagerMono.Instance.PlayDraggedTileSound();
        TilesDraggedOver.Add(draggedTileMono.tile);
        draggedTileMono.gotTouchedWhileInDragMode = true;
        draggedTileMono.tile.GetSprite().spriteName = draggedTileMono.tile.GetSprite().spriteName + "Glow";

        // x is new minus previous, but y is previous minus new. Stepping from (2,3) to (2,4)
        // records (0,-1), which DragPatterns maps to D. Stepping from (2,3) to (3,3) records
        // (1,0), which maps to R.
        DragGradients.Add(new Vector2(TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition().x - TilesDraggedOver[TilesDraggedOver.Count - 2].GetPosition().x,
            (TilesDraggedOver[TilesDraggedOver.Count - 2].GetPosition().y - TilesDraggedOver[TilesDraggedOver.Count - 1].GetPosition().y)));
    }


    //Turns the tile a quarter in three steps, then rechecks the patterns around it
    public IEnumerator RotateTile(bool clockwise)
    {
        // If another tile is rotating or shrinking, the coroutine ends without turning or
        // rechecking anything.
        if (!TileIsBeingRotated && !TileIsShrinking)
        {
            TileIsBeingRotated = true;
            IsRotating = true;
            if (TilesDraggedOver.Count > 0)
            {
                AudioManagerMono.Instance.PlayDraggedTileSound();
            }
            ResetGlow();
            // Three steps of 30 degrees, one per fixed update, make a quarter turn. The clockwise
            // flag chooses -30 over +30.
            for (int i = 0; i < 3; i++)
            {
                if (clockwise)
                {
                    myTransform.Rotate(0, 0, -30f);
                }
                else
                {
                    myTransform.Rotate(0, 0, 30f);
                }

                yield return new WaitForFixedUpdate();
            }

            // The colour slots shift once, after the visual quarter turn has finished.
            tile.GetConfig().RotateColorArray(clockwise);

            // The flags are cleared before the rechecks below. The tile and each surrounding
            // position are then checked again, because the turn changes which colours face the
            // neighbours.
            IsRotating = false;
            TileIsBeingRotated = false;
            Tile.CheckPatterns(tile.GetPosition());
            List<GridPosition> tilePositionsToCheck = Tile.GetSurroundingTilePositions(tile.GetPosition());
            for (int i = 0; i < tilePositionsToCheck.Count; i++)
            {
                Tile.CheckPatterns(tilePositionsToCheck[i]);
            }
        }
    }

    /// <summary>
    /// Drives a falling tile. It fades the tile in once if asked and moves the model toward its
    /// grid slot by Tile.FallSpeed * InternalFallSpeed per fixed step. On arrival it runs the
    /// instant fuse check, plays the landing sound, snaps the model, clears IsFalling and starts
    /// the bounce.
    /// </summary>
    private void FixedUpdate()
    {
        if (tile != null)
        {
            if (tile.IsFalling)
            {
                if (tile.ShouldFadeIn)
                {
                    // The flag is cleared first, so the fade coroutine starts only once per fall.
                    tile.ShouldFadeIn = false;
                    StartCoroutine(FadeTileColorInCo());
                }
                if (tile.GetModel().transform.localPosition != ManagerMono.TileWorldPositions[tile.GetPosition().x, tile.GetPosition().y])
                {
                    tile.GetModel().transform.localPosition = Vector3.MoveTowards(tile.GetModel().transform.localPosition, ManagerMono.TileWorldPositions[tile.GetPosition().x, tile.GetPosition().y], Tile.FallSpeed * tile.InternalFallSpeed);
                }
                else
                {
                    //If tile can be destroyed after dropping, destroy it
                    CheckForInstantFuseOnFall(tile.GetPosition());

                    AudioManagerMono.Instance.PlayBlockFall();
                    // Snapping removes any small offset left by Unity's approximate Vector3
                    // comparison.
                    tile.GetModel().transform.localPosition = ManagerMono.TileWorldPositions[tile.GetPosition().x, tile.GetPosition().y];
                    tile.IsFalling = false;
                    StartCoroutine(TileFellAnimationCo());
                }
            }
        }
    }

    /// <summary>
    /// Grows the model by 0.04 per axis over 4 steps (+0.16), then shrinks it by 0.02 over 8 steps
    /// (-0.16). Scale ends where it started after 12 fixed updates. A Leech tile resting at row 9
    /// or above then calls MultiplyEveryWhere.
    /// </summary>
    private IEnumerator TileFellAnimationCo()
    {
        for (int i = 0; i < 4; i++)
        {
            tile.GetModel().transform.localScale += new Vector3(0.04f, 0.04f, 0f);
            yield return new WaitForFixedUpdate();
        }
        for (int i = 0; i < 8; i++)
        {
            tile.GetModel().transform.localScale -= new Vector3(0.02f, 0.02f, 0f);
            yield return new WaitForFixedUpdate();
        }
        if (tile.GetConfig().type == TileTypes.Leech)
        {
            if (tile.GetPosition().y >= 9)
            {
                ((LeechTile)tile).MultiplyEveryWhere();
            }
        }
    }

    /// <summary>
    /// Clears IsFallingAccordingToManager 0.15 seconds after the coroutine starts.
    /// </summary>
    private IEnumerator StopFallingCo()
    {
        yield return new WaitForSeconds(0.15f);
        tile.IsFallingAccordingToManager = false;
    }

    /// <summary>
    /// Raises the sprite's alpha by 0.05 per fixed update until it reaches 1; from 0 that takes 20
    /// steps. It stops early if the sprite is gone.
    /// </summary>
    private IEnumerator FadeTileColorInCo()
    {
        while (tile.GetSprite() != null && tile.GetSprite().alpha < 1f)
        {
            tile.GetSprite().alpha += 0.05f;
            yield return new WaitForFixedUpdate();
        }
    }
}
