/*
 * Tracks ten achievement categories, each with nine ascending tiers whose completion flags are
 * kept in PlayerPrefs: five per-color merge counts, chain merges, total tiles merged, points,
 * enemies broken and a cold-hearted counter. CreateAllMergeAchievementData must run first. It
 * builds the tier arrays from the stored flags, publishes them in AllAchievementsArraysDict keyed
 * by category name, then rebuilds the running totals as AchievementState objects. During play the
 * AddTo...Total methods raise a category's total. The matching CheckForCompleted... method then
 * compares that total with every tier threshold, flags and saves newly reached tiers, and returns
 * them. The category names serve as dictionary keys, state names and PlayerPrefs key prefixes, so
 * a rename has to be made everywhere at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every member is static, so the whole program shares one copy of the achievement data; nothing
/// here creates an instance.
/// </summary>
public class AchievementManagerHelper
{
	/// <summary>
	/// Maps each of the ten category names to its nine-tier array. It stays null until
	/// CreateAllMergeAchievementData runs, and each later call replaces it with a new dictionary.
	/// The arrays are the same objects the CheckForCompleted methods change, so anything reading
	/// this dictionary sees Completed flags flip as tiers are reached.
	/// </summary>
	public static Dictionary<string, Achievement[]> AllAchievementsArraysDict;
    /// <summary>
    /// Holds one running total per category, found by Name with a linear search.
    /// LoadAllAchievementStates builds it. Every getter and AddTo method reads it, so calling them
    /// before initialization throws a NullReferenceException.
    /// </summary>
    static List<AchievementState> _allAchievementsStates;
    /// <summary>
    /// Tier arrays for merge color ids 0 to 4 in order. GetMergeAchievementArray reaches them
    /// through the dictionary, not through these fields, by first mapping the id to its category
    /// name.
    /// </summary>
    static Achievement[] _allMerge0Achievements;
    static Achievement[] _allMerge1Achievements;
    static Achievement[] _allMerge2Achievements;
    static Achievement[] _allMerge3Achievements;
    static Achievement[] _allMerge4Achievements;
    static Achievement[] _allChainMergeAchievements;
    static Achievement[] _allBlocksMergeAchievements;
    static Achievement[] _allPointAchievements;
    static Achievement[] _allBreakEnemyAchievements;
    static Achievement[] _allColdHeartedAchievements;


    /// <summary>
    /// The order matters. The dictionary step stores references to the arrays, so the ten Create
    /// calls must come first or the dictionary would hold nulls. States are loaded last. Nothing
    /// here reads them, but every check and AddTo method needs both the dictionary and the state
    /// list. Calling this again rebuilds everything from PlayerPrefs and replaces the old objects,
    /// so AchievementState references fetched earlier no longer belong to the list.
    /// </summary>
    public static void CreateAllMergeAchievementData() {
        CreateMerge0Achievements();
        CreateMerge1Achievements();
        CreateMerge2Achievements();
        CreateMerge3Achievements();
        CreateMerge4Achievements();
        CreateChainMergeAchievements();
        CreateBlocksMergeAchievements();
        CreatePointAchievements();
        CreateBreakEnemyAchievements();
        CreateColdHeartedAchievements();
        AddAllAchievementArraysToAchievementsDict();
        LoadAllAchievementStates();
    }

    

    /// <summary>
    /// Checks all five color categories in one pass, pairing color ids 0 through 4 with their own
    /// totals. Any tier whose threshold is at or below the total and is not yet Completed gets
    /// flagged, saved as 1 and returned. Several tiers can complete at once: with a total of 1200
    /// and the 100, 500 and 1000 tiers still open, all three are returned. Completed tiers are
    /// skipped, so repeated calls return an empty list until a new threshold is reached.
    /// </summary>
    public static List<Achievement> CheckForCompletedMergeAchievements() {

        List<Achievement> newlyCompletedAchievements = new List<Achievement>();
        // The bound of 5 matches the five cases in GetMergedAchievementState and
        // GetMergeAchievementArray; a higher bound would make both throw.
        for (int color = 0; color < 5; color++)
        {
            AchievementState state = GetMergedAchievementState(color);
            Achievement[] achievementArray = GetMergeAchievementArray(color);
            for (int a = 0; a < achievementArray.Length; a++)
            {
                // Using >= means hitting a threshold exactly counts, so a total of 100 completes
                // the 100 tier.
                if (state.amount >= achievementArray[a].amount && !achievementArray[a].Completed)
                {
                    // The flag is set in memory as well as in storage because storage is only read
                    // back at initialization. Without this, later calls in the same session would
                    // report the tier again.
                    achievementArray[a].Completed = true;
                    // This key format matches the one read in CreateMerge0Achievements and its
                    // siblings, so the tier loads as completed next time, provided the Achievement
                    // keeps the name it was constructed with.
                    PlayerPrefs.SetInt("Achievements-" + achievementArray[a].name, 1);
                    // The returned list holds the same Achievement objects as the shared arrays,
                    // in tier order, color 0 first.
                    newlyCompletedAchievements.Add(achievementArray[a]);
                }
            }
        }
        // An empty list, not null, means nothing new completed.
        return newlyCompletedAchievements;
    }

    /// <summary>
    /// Uses the same threshold test as the color check, against the chain-merge total alone. That
    /// total grows by one per qualifying chain, so the first tier, at 20, completes after the
    /// twentieth chain of three or more tiles.
    /// </summary>
    public static List<Achievement> CheckForCompletedChainMergeAchievements() {
        List<Achievement> newlyCompletedAchievements = new List<Achievement>();
        
        AchievementState state = GetChainMergeAchievementState();
        Achievement[] achievementArray = GetChainMergeAchievementArray();
        for (int a = 0; a < achievementArray.Length; a++)
        {
            if (state.amount >= achievementArray[a].amount && !achievementArray[a].Completed)
            {
                achievementArray[a].Completed = true;
                PlayerPrefs.SetInt("Achievements-" + achievementArray[a].name, 1);
                newlyCompletedAchievements.Add(achievementArray[a]);
            }
        }
        return newlyCompletedAchievements;
    }

    /// <summary>
    /// Compares the running count of merged tiles with the Master Merger tiers. For example, a
    /// total of 600 completes the 100 and 500 tiers if neither was flagged yet.
    /// </summary>
    public static List<Achievement> CheckForCompletedBlocksMergeAchievements() {
        List<Achievement> newlyCompletedAchievements = new List<Achievement>();

        AchievementState state = GetBlocksMergeAchievementState();
        Achievement[] achievementArray = GetBlocksMergeAchievementArray();
        for (int a = 0; a < achievementArray.Length; a++)
        {
            if (state.amount >= achievementArray[a].amount && !achievementArray[a].Completed)
            {
                achievementArray[a].Completed = true;
                PlayerPrefs.SetInt("Achievements-" + achievementArray[a].name, 1);
                newlyCompletedAchievements.Add(achievementArray[a]);
            }
        }
        return newlyCompletedAchievements;
    }

    /// <summary>
    /// Compares the accumulated points passed to AddToPointAchievementTotal with tiers running from
    /// 10,000 to 10,000,000.
    /// </summary>
    public static List<Achievement> CheckForCompletedPointAchievements() {
        List<Achievement> newlyCompletedAchievements = new List<Achievement>();

        AchievementState state = GetPointAchievementState();
        Achievement[] achievementArray = GetPointAchievementArray();
        for (int a = 0; a < achievementArray.Length; a++)
        {
            if (state.amount >= achievementArray[a].amount && !achievementArray[a].Completed)
            {
                achievementArray[a].Completed = true;
                PlayerPrefs.SetInt("Achievements-" + achievementArray[a].name, 1);
                newlyCompletedAchievements.Add(achievementArray[a]);
            }
        }
        return newlyCompletedAchievements;
    }

    /// <summary>
    /// The Break Enemy total grows by exactly one per AddToBreakEnemyAchievementTotal call, so the
    /// first tier, at 10, completes on the tenth call.
    /// </summary>
    public static List<Achievement> CheckForCompletedBreakEnemyAchievements() {
        List<Achievement> newlyCompletedAchievements = new List<Achievement>();

        AchievementState state = GetBreakEnemyAchievementState();
        Achievement[] achievementArray = GetBreakEnemyAchievementArray();
        for (int a = 0; a < achievementArray.Length; a++)
        {
            if (state.amount >= achievementArray[a].amount && !achievementArray[a].Completed)
            {
                achievementArray[a].Completed = true;
                PlayerPrefs.SetInt("Achievements-" + achievementArray[a].name, 1);
                newlyCompletedAchievements.Add(achievementArray[a]);
            }
        }
        return newlyCompletedAchievements;
    }

    /// <summary>
    /// The Cold Hearted tiers use the same thresholds as Break Enemy, 10 up to 100,000. Its total,
    /// however, grows by whatever amount the caller passes.
    /// </summary>
    public static List<Achievement> CheckForCompletedColdHeartedAchievements() {
        List<Achievement> newlyCompletedAchievements = new List<Achievement>();

        AchievementState state = GetColdHeartedAchievementState();
        Achievement[] achievementArray = GetColdHeartedAchievementArray();
        for (int a = 0; a < achievementArray.Length; a++)
        {
            if (state.amount >= achievementArray[a].amount && !achievementArray[a].Completed)
            {
                achievementArray[a].Completed = true;
                PlayerPrefs.SetInt("Achievements-" + achievementArray[a].name, 1);
                newlyCompletedAchievements.Add(achievementArray[a]);
            }
        }
        return newlyCompletedAchievements;
    }

    /// <summary>
    /// Credits each color slot of each non-super tile to that color's total and skips super tiles
    /// entirely. For a tile whose four slot ids are 0, 0, 2 and -1, Lord Red gains 2, Prince Of
    /// Green gains 1 and the -1 slot is ignored. Nothing here checks for completion;
    /// CheckForCompletedMergeAchievements has to be called afterwards.
    /// </summary>
    public static void AddToMergedAchievementTotal(List<Tile> tiles) {
        foreach (Tile tile in tiles)
        {
            if (!tile.IsSuperTile())
            {
                // Assumes every config has at least four color entries; fewer would throw an
                // index-out-of-range exception.
                for (int i = 0; i < 4; i++)
                {
                    // -1 marks an empty slot. Any other id outside 0 to 4 reaches
                    // GetMergedAchievementState, which has no name for it and throws.
                    if (tile.GetConfig().colors[i].id != -1)
                    {
                        // The lookup is repeated for each slot, so two slots of the same color add
                        // 1 twice.
                        GetMergedAchievementState(tile.GetConfig().colors[i].id).AddToAmount(1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts one chain per call, and only when more than two tiles took part. Three tiles add 1,
    /// two tiles add nothing, and the chain's length is never added.
    /// </summary>
    public static void AddToChainMergeAchievementTotal(List<Tile> tiles) {
        if (tiles.Count > 2)
        {
            GetChainMergeAchievementState().AddToAmount(1);
        }
    }

    /// <summary>
    /// Adds the number of tiles in the merge, super tiles included; an empty list adds 0.
    /// </summary>
    public static void AddToBlocksMergeAchievementTotal(List<Tile> tiles) {
        GetBlocksMergeAchievementState().AddToAmount(tiles.Count);
    }

    /// <summary>
    /// Passes the points straight through without checking their sign or size.
    /// </summary>
    public static void AddToPointAchievementTotal(int points) {
        GetPointAchievementState().AddToAmount(points);
    }

    /// <summary>
    /// Each call counts exactly one enemy.
    /// </summary>
    public static void AddToBreakEnemyAchievementTotal() {
        GetBreakEnemyAchievementState().AddToAmount(1);
    }

    /// <summary>
    /// Adds the caller's amount unchanged, unlike the one-per-call Break Enemy counter.
    /// </summary>
    public static void AddToColdHeartedAchievementTotal(int amount) {
        GetColdHeartedAchievementState().AddToAmount(amount);
    }

    #region Create Achievements
    /// <summary>
    /// Builds the nine Lord Red tiers. Whether the first tier's key exists decides the branch. If
    /// it exists, each tier's Completed flag is read back and is true only when the stored value is
    /// exactly 1. Otherwise all nine keys are first written as 0, so the next initialization takes
    /// the reading branch. Thresholds rise from 100 to 200,000 and must match in both branches;
    /// changing one means changing its twin. The other Create methods follow the same pattern with
    /// their own names and thresholds.
    /// </summary>
    static void CreateMerge0Achievements() {

        _allMerge0Achievements = new Achievement[9];
        // Only the first tier's key is tested; the other eight are expected to have been written
        // alongside it by the else branch.
        if (PlayerPrefs.HasKey("Achievements-" + "Lord Red|1|9"))
        {
            // GetInt returns 0 for an absent key, so a missing tier flag loads as not completed
            // instead of failing.
            _allMerge0Achievements[0] = new Achievement("Lord Red|1|9", 100, PlayerPrefs.GetInt("Achievements-" + "Lord Red|1|9") == 1, "Lord RedIcon");
            _allMerge0Achievements[1] = new Achievement("Lord Red|2|9", 500, PlayerPrefs.GetInt("Achievements-" + "Lord Red|2|9") == 1, "Lord RedIcon");
            _allMerge0Achievements[2] = new Achievement("Lord Red|3|9", 1000, PlayerPrefs.GetInt("Achievements-" + "Lord Red|3|9") == 1, "Lord RedIcon");
            _allMerge0Achievements[3] = new Achievement("Lord Red|4|9", 2000, PlayerPrefs.GetInt("Achievements-" + "Lord Red|4|9") == 1, "Lord RedIcon");
            _allMerge0Achievements[4] = new Achievement("Lord Red|5|9", 5000, PlayerPrefs.GetInt("Achievements-" + "Lord Red|5|9") == 1, "Lord RedIcon");
            _allMerge0Achievements[5] = new Achievement("Lord Red|6|9", 20000, PlayerPrefs.GetInt("Achievements-" + "Lord Red|6|9") == 1, "Lord RedIcon");
            _allMerge0Achievements[6] = new Achievement("Lord Red|7|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Lord Red|7|9") == 1, "Lord RedIcon");
            _allMerge0Achievements[7] = new Achievement("Lord Red|8|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Lord Red|8|9") == 1, "Lord RedIcon");
            _allMerge0Achievements[8] = new Achievement("Lord Red|9|9", 200000, PlayerPrefs.GetInt("Achievements-" + "Lord Red|9|9") == 1, "Lord RedIcon");

        }
        else
        {
            // Counting a from 1 to 9 rebuilds the same "Name|n|9" strings used in the explicit
            // constructors below, so every tier has a stored 0 before any can be set to 1.
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Lord Red|" + a + "|9", 0);
            }
            // New tiers start uncompleted; the zeros just written are not read back here.
            _allMerge0Achievements[0] = new Achievement("Lord Red|1|9", 100, false, "Lord RedIcon");
            _allMerge0Achievements[1] = new Achievement("Lord Red|2|9", 500, false, "Lord RedIcon");
            _allMerge0Achievements[2] = new Achievement("Lord Red|3|9", 1000, false, "Lord RedIcon");
            _allMerge0Achievements[3] = new Achievement("Lord Red|4|9", 2000, false, "Lord RedIcon");
            _allMerge0Achievements[4] = new Achievement("Lord Red|5|9", 5000, false, "Lord RedIcon");
            _allMerge0Achievements[5] = new Achievement("Lord Red|6|9", 20000, false, "Lord RedIcon");
            _allMerge0Achievements[6] = new Achievement("Lord Red|7|9", 50000, false, "Lord RedIcon");
            _allMerge0Achievements[7] = new Achievement("Lord Red|8|9", 100000, false, "Lord RedIcon");
            _allMerge0Achievements[8] = new Achievement("Lord Red|9|9", 200000, false, "Lord RedIcon");
        }

    }

    /// <summary>
    /// Yellow Crown tiers, used for merge color id 1, with the same 100 to 200,000 thresholds and
    /// the same read-or-seed pattern as Lord Red.
    /// </summary>
    static void CreateMerge1Achievements()
    {

        _allMerge1Achievements = new Achievement[9];
        if (PlayerPrefs.HasKey("Achievements-" + "Yellow Crown|1|9"))
        {
            _allMerge1Achievements[0] = new Achievement("Yellow Crown|1|9", 100, PlayerPrefs.GetInt("Achievements-" + "Yellow Crown|1|9") == 1, "Yellow CrownIcon");
            _allMerge1Achievements[1] = new Achievement("Yellow Crown|2|9", 500, PlayerPrefs.GetInt("Achievements-" + "Yellow Crown|2|9") == 1, "Yellow CrownIcon");
            _allMerge1Achievements[2] = new Achievement("Yellow Crown|3|9", 1000, PlayerPrefs.GetInt("Achievements-" + "Yellow Crown|3|9") == 1, "Yellow CrownIcon");
            _allMerge1Achievements[3] = new Achievement("Yellow Crown|4|9", 2000, PlayerPrefs.GetInt("Achievements-" + "Yellow Crown|4|9") == 1, "Yellow CrownIcon");
            _allMerge1Achievements[4] = new Achievement("Yellow Crown|5|9", 5000, PlayerPrefs.GetInt("Achievements-" + "Yellow Crown|5|9") == 1, "Yellow CrownIcon");
            _allMerge1Achievements[5] = new Achievement("Yellow Crown|6|9", 20000, PlayerPrefs.GetInt("Achievements-" + "Yellow Crown|6|9") == 1, "Yellow CrownIcon");
            _allMerge1Achievements[6] = new Achievement("Yellow Crown|7|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Yellow Crown|7|9") == 1, "Yellow CrownIcon");
            _allMerge1Achievements[7] = new Achievement("Yellow Crown|8|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Yellow Crown|8|9") == 1, "Yellow CrownIcon");
            _allMerge1Achievements[8] = new Achievement("Yellow Crown|9|9", 200000, PlayerPrefs.GetInt("Achievements-" + "Yellow Crown|9|9") == 1, "Yellow CrownIcon");

        }
        else
        {
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Yellow Crown|" + a + "|9", 0);
            }
            _allMerge1Achievements[0] = new Achievement("Yellow Crown|1|9", 100, false, "Yellow CrownIcon");
            _allMerge1Achievements[1] = new Achievement("Yellow Crown|2|9", 500, false, "Yellow CrownIcon");
            _allMerge1Achievements[2] = new Achievement("Yellow Crown|3|9", 1000, false, "Yellow CrownIcon");
            _allMerge1Achievements[3] = new Achievement("Yellow Crown|4|9", 2000, false, "Yellow CrownIcon");
            _allMerge1Achievements[4] = new Achievement("Yellow Crown|5|9", 5000, false, "Yellow CrownIcon");
            _allMerge1Achievements[5] = new Achievement("Yellow Crown|6|9", 20000, false, "Yellow CrownIcon");
            _allMerge1Achievements[6] = new Achievement("Yellow Crown|7|9", 50000, false, "Yellow CrownIcon");
            _allMerge1Achievements[7] = new Achievement("Yellow Crown|8|9", 100000, false, "Yellow CrownIcon");
            _allMerge1Achievements[8] = new Achievement("Yellow Crown|9|9", 200000, false, "Yellow CrownIcon");


        }

    }

    /// <summary>
    /// Prince Of Green tiers for merge color id 2, with the same thresholds and pattern.
    /// </summary>
    static void CreateMerge2Achievements()
    {

        _allMerge2Achievements = new Achievement[9];
        if (PlayerPrefs.HasKey("Achievements-" + "Prince Of Green|1|9"))
        {
            _allMerge2Achievements[0] = new Achievement("Prince Of Green|1|9", 100, PlayerPrefs.GetInt("Achievements-" + "Prince Of Green|1|9") == 1, "Prince Of GreenIcon");
            _allMerge2Achievements[1] = new Achievement("Prince Of Green|2|9", 500, PlayerPrefs.GetInt("Achievements-" + "Prince Of Green|2|9") == 1, "Prince Of GreenIcon");
            _allMerge2Achievements[2] = new Achievement("Prince Of Green|3|9", 1000, PlayerPrefs.GetInt("Achievements-" + "Prince Of Green|3|9") == 1, "Prince Of GreenIcon");
            _allMerge2Achievements[3] = new Achievement("Prince Of Green|4|9", 2000, PlayerPrefs.GetInt("Achievements-" + "Prince Of Green|4|9") == 1, "Prince Of GreenIcon");
            _allMerge2Achievements[4] = new Achievement("Prince Of Green|5|9", 5000, PlayerPrefs.GetInt("Achievements-" + "Prince Of Green|5|9") == 1, "Prince Of GreenIcon");
            _allMerge2Achievements[5] = new Achievement("Prince Of Green|6|9", 20000, PlayerPrefs.GetInt("Achievements-" + "Prince Of Green|6|9") == 1, "Prince Of GreenIcon");
            _allMerge2Achievements[6] = new Achievement("Prince Of Green|7|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Prince Of Green|7|9") == 1, "Prince Of GreenIcon");
            _allMerge2Achievements[7] = new Achievement("Prince Of Green|8|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Prince Of Green|8|9") == 1, "Prince Of GreenIcon");
            _allMerge2Achievements[8] = new Achievement("Prince Of Green|9|9", 200000, PlayerPrefs.GetInt("Achievements-" + "Prince Of Green|9|9") == 1, "Prince Of GreenIcon");

        }
        else
        {
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Prince Of Green|" + a + "|9", 0);
            }
            _allMerge2Achievements[0] = new Achievement("Prince Of Green|1|9", 100, false, "Prince Of GreenIcon");
            _allMerge2Achievements[1] = new Achievement("Prince Of Green|2|9", 500, false, "Prince Of GreenIcon");
            _allMerge2Achievements[2] = new Achievement("Prince Of Green|3|9", 1000, false, "Prince Of GreenIcon");
            _allMerge2Achievements[3] = new Achievement("Prince Of Green|4|9", 2000, false, "Prince Of GreenIcon");
            _allMerge2Achievements[4] = new Achievement("Prince Of Green|5|9", 5000, false, "Prince Of GreenIcon");
            _allMerge2Achievements[5] = new Achievement("Prince Of Green|6|9", 20000, false, "Prince Of GreenIcon");
            _allMerge2Achievements[6] = new Achievement("Prince Of Green|7|9", 50000, false, "Prince Of GreenIcon");
            _allMerge2Achievements[7] = new Achievement("Prince Of Green|8|9", 100000, false, "Prince Of GreenIcon");
            _allMerge2Achievements[8] = new Achievement("Prince Of Green|9|9", 200000, false, "Prince Of GreenIcon");


        }


    }

    /// <summary>
    /// Blue Queen tiers for merge color id 3, with the same thresholds and pattern.
    /// </summary>
    static void CreateMerge3Achievements()
    {

        _allMerge3Achievements = new Achievement[9];
        if (PlayerPrefs.HasKey("Achievements-" + "Blue Queen|1|9"))
        {
            _allMerge3Achievements[0] = new Achievement("Blue Queen|1|9", 100, PlayerPrefs.GetInt("Achievements-" + "Blue Queen|1|9") == 1, "Blue QueenIcon");
            _allMerge3Achievements[1] = new Achievement("Blue Queen|2|9", 500, PlayerPrefs.GetInt("Achievements-" + "Blue Queen|2|9") == 1, "Blue QueenIcon");
            _allMerge3Achievements[2] = new Achievement("Blue Queen|3|9", 1000, PlayerPrefs.GetInt("Achievements-" + "Blue Queen|3|9") == 1, "Blue QueenIcon");
            _allMerge3Achievements[3] = new Achievement("Blue Queen|4|9", 2000, PlayerPrefs.GetInt("Achievements-" + "Blue Queen|4|9") == 1, "Blue QueenIcon");
            _allMerge3Achievements[4] = new Achievement("Blue Queen|5|9", 5000, PlayerPrefs.GetInt("Achievements-" + "Blue Queen|5|9") == 1, "Blue QueenIcon");
            _allMerge3Achievements[5] = new Achievement("Blue Queen|6|9", 20000, PlayerPrefs.GetInt("Achievements-" + "Blue Queen|6|9") == 1, "Blue QueenIcon");
            _allMerge3Achievements[6] = new Achievement("Blue Queen|7|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Blue Queen|7|9") == 1, "Blue QueenIcon");
            _allMerge3Achievements[7] = new Achievement("Blue Queen|8|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Blue Queen|8|9") == 1, "Blue QueenIcon");
            _allMerge3Achievements[8] = new Achievement("Blue Queen|9|9", 200000, PlayerPrefs.GetInt("Achievements-" + "Blue Queen|9|9") == 1, "Blue QueenIcon");

        }
        else
        {
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Blue Queen|" + a + "|9", 0);
            }
            _allMerge3Achievements[0] = new Achievement("Blue Queen|1|9", 100, false, "Blue QueenIcon");
            _allMerge3Achievements[1] = new Achievement("Blue Queen|2|9", 500, false, "Blue QueenIcon");
            _allMerge3Achievements[2] = new Achievement("Blue Queen|3|9", 1000, false, "Blue QueenIcon");
            _allMerge3Achievements[3] = new Achievement("Blue Queen|4|9", 2000, false, "Blue QueenIcon");
            _allMerge3Achievements[4] = new Achievement("Blue Queen|5|9", 5000, false, "Blue QueenIcon");
            _allMerge3Achievements[5] = new Achievement("Blue Queen|6|9", 20000, false, "Blue QueenIcon");
            _allMerge3Achievements[6] = new Achievement("Blue Queen|7|9", 50000, false, "Blue QueenIcon");
            _allMerge3Achievements[7] = new Achievement("Blue Queen|8|9", 100000, false, "Blue QueenIcon");
            _allMerge3Achievements[8] = new Achievement("Blue Queen|9|9", 200000, false, "Blue QueenIcon");

        }

    }

    /// <summary>
    /// Royal Purple tiers for merge color id 4, the last color the merge check visits.
    /// </summary>
    static void CreateMerge4Achievements()
    {

        _allMerge4Achievements = new Achievement[9];
        if (PlayerPrefs.HasKey("Achievements-" + "Royal Purple|1|9"))
        {
            _allMerge4Achievements[0] = new Achievement("Royal Purple|1|9", 100, PlayerPrefs.GetInt("Achievements-" + "Royal Purple|1|9") == 1, "Royal PurpleIcon");
            _allMerge4Achievements[1] = new Achievement("Royal Purple|2|9", 500, PlayerPrefs.GetInt("Achievements-" + "Royal Purple|2|9") == 1, "Royal PurpleIcon");
            _allMerge4Achievements[2] = new Achievement("Royal Purple|3|9", 1000, PlayerPrefs.GetInt("Achievements-" + "Royal Purple|3|9") == 1, "Royal PurpleIcon");
            _allMerge4Achievements[3] = new Achievement("Royal Purple|4|9", 2000, PlayerPrefs.GetInt("Achievements-" + "Royal Purple|4|9") == 1, "Royal PurpleIcon");
            _allMerge4Achievements[4] = new Achievement("Royal Purple|5|9", 5000, PlayerPrefs.GetInt("Achievements-" + "Royal Purple|5|9") == 1, "Royal PurpleIcon");
            _allMerge4Achievements[5] = new Achievement("Royal Purple|6|9", 20000, PlayerPrefs.GetInt("Achievements-" + "Royal Purple|6|9") == 1, "Royal PurpleIcon");
            _allMerge4Achievements[6] = new Achievement("Royal Purple|7|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Royal Purple|7|9") == 1, "Royal PurpleIcon");
            _allMerge4Achievements[7] = new Achievement("Royal Purple|8|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Royal Purple|8|9") == 1, "Royal PurpleIcon");
            _allMerge4Achievements[8] = new Achievement("Royal Purple|9|9", 200000, PlayerPrefs.GetInt("Achievements-" + "Royal Purple|9|9") == 1, "Royal PurpleIcon");


        }
        else
        {
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Royal Purple|" + a + "|9", 0);
            }
            _allMerge4Achievements[0] = new Achievement("Royal Purple|1|9", 100, false, "Royal PurpleIcon");
            _allMerge4Achievements[1] = new Achievement("Royal Purple|2|9", 500, false, "Royal PurpleIcon");
            _allMerge4Achievements[2] = new Achievement("Royal Purple|3|9", 1000, false, "Royal PurpleIcon");
            _allMerge4Achievements[3] = new Achievement("Royal Purple|4|9", 2000, false, "Royal PurpleIcon");
            _allMerge4Achievements[4] = new Achievement("Royal Purple|5|9", 5000, false, "Royal PurpleIcon");
            _allMerge4Achievements[5] = new Achievement("Royal Purple|6|9", 20000, false, "Royal PurpleIcon");
            _allMerge4Achievements[6] = new Achievement("Royal Purple|7|9", 50000, false, "Royal PurpleIcon");
            _allMerge4Achievements[7] = new Achievement("Royal Purple|8|9", 100000, false, "Royal PurpleIcon");
            _allMerge4Achievements[8] = new Achievement("Royal Purple|9|9", 200000, false, "Royal PurpleIcon");
        }

    }

    /// <summary>
    /// Chain Mage tiers count qualifying chains rather than tiles, so they start low: 20, 50, 200
    /// and 800, then up to 100,000. The read-or-seed pattern is unchanged.
    /// </summary>
    static void CreateChainMergeAchievements() {

        _allChainMergeAchievements = new Achievement[9];
        if (PlayerPrefs.HasKey("Achievements-" + "Chain Mage|1|9"))
        {
            _allChainMergeAchievements[0] = new Achievement("Chain Mage|1|9", 20, PlayerPrefs.GetInt("Achievements-" + "Chain Mage|1|9") == 1, "Chain MageIcon");
            _allChainMergeAchievements[1] = new Achievement("Chain Mage|2|9", 50, PlayerPrefs.GetInt("Achievements-" + "Chain Mage|2|9") == 1, "Chain MageIcon");
            _allChainMergeAchievements[2] = new Achievement("Chain Mage|3|9", 200, PlayerPrefs.GetInt("Achievements-" + "Chain Mage|3|9") == 1, "Chain MageIcon");
            _allChainMergeAchievements[3] = new Achievement("Chain Mage|4|9", 800, PlayerPrefs.GetInt("Achievements-" + "Chain Mage|4|9") == 1, "Chain MageIcon");
            _allChainMergeAchievements[4] = new Achievement("Chain Mage|5|9", 2000, PlayerPrefs.GetInt("Achievements-" + "Chain Mage|5|9") == 1, "Chain MageIcon");
            _allChainMergeAchievements[5] = new Achievement("Chain Mage|6|9", 5000, PlayerPrefs.GetInt("Achievements-" + "Chain Mage|6|9") == 1, "Chain MageIcon");
            _allChainMergeAchievements[6] = new Achievement("Chain Mage|7|9", 10000, PlayerPrefs.GetInt("Achievements-" + "Chain Mage|7|9") == 1, "Chain MageIcon");
            _allChainMergeAchievements[7] = new Achievement("Chain Mage|8|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Chain Mage|8|9") == 1, "Chain MageIcon");
            _allChainMergeAchievements[8] = new Achievement("Chain Mage|9|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Chain Mage|9|9") == 1, "Chain MageIcon");
        }
        else
        {
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Chain Mage|" + a + "|9", 0);
            }
            _allChainMergeAchievements[0] = new Achievement("Chain Mage|1|9", 20, false, "Chain MageIcon");
            _allChainMergeAchievements[1] = new Achievement("Chain Mage|2|9", 50, false, "Chain MageIcon");
            _allChainMergeAchievements[2] = new Achievement("Chain Mage|3|9", 200, false, "Chain MageIcon");
            _allChainMergeAchievements[3] = new Achievement("Chain Mage|4|9", 800, false, "Chain MageIcon");
            _allChainMergeAchievements[4] = new Achievement("Chain Mage|5|9", 2000, false, "Chain MageIcon");
            _allChainMergeAchievements[5] = new Achievement("Chain Mage|6|9", 5000, false, "Chain MageIcon");
            _allChainMergeAchievements[6] = new Achievement("Chain Mage|7|9", 10000, false, "Chain MageIcon");
            _allChainMergeAchievements[7] = new Achievement("Chain Mage|8|9", 50000, false, "Chain MageIcon");
            _allChainMergeAchievements[8] = new Achievement("Chain Mage|9|9", 100000, false, "Chain MageIcon");


        }
    }

    /// <summary>
    /// Master Merger thresholds count individual tiles. They run from 100 to 500,000, with the last
    /// step a fivefold jump from 100,000.
    /// </summary>
    static void CreateBlocksMergeAchievements() {

        _allBlocksMergeAchievements = new Achievement[9];
        if (PlayerPrefs.HasKey("Achievements-" + "Master Merger|1|9"))
        {
            _allBlocksMergeAchievements[0] = new Achievement("Master Merger|1|9", 100, PlayerPrefs.GetInt("Achievements-" + "Master Merger|1|9") == 1, "Master MergerIcon");
            _allBlocksMergeAchievements[1] = new Achievement("Master Merger|2|9", 500, PlayerPrefs.GetInt("Achievements-" + "Master Merger|2|9") == 1, "Master MergerIcon");
            _allBlocksMergeAchievements[2] = new Achievement("Master Merger|3|9", 2000, PlayerPrefs.GetInt("Achievements-" + "Master Merger|3|9") == 1, "Master MergerIcon");
            _allBlocksMergeAchievements[3] = new Achievement("Master Merger|4|9", 5000, PlayerPrefs.GetInt("Achievements-" + "Master Merger|4|9") == 1, "Master MergerIcon");
            _allBlocksMergeAchievements[4] = new Achievement("Master Merger|5|9", 10000, PlayerPrefs.GetInt("Achievements-" + "Master Merger|5|9") == 1, "Master MergerIcon");
            _allBlocksMergeAchievements[5] = new Achievement("Master Merger|6|9", 20000, PlayerPrefs.GetInt("Achievements-" + "Master Merger|6|9") == 1, "Master MergerIcon");
            _allBlocksMergeAchievements[6] = new Achievement("Master Merger|7|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Master Merger|7|9") == 1, "Master MergerIcon");
            _allBlocksMergeAchievements[7] = new Achievement("Master Merger|8|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Master Merger|8|9") == 1, "Master MergerIcon");
            _allBlocksMergeAchievements[8] = new Achievement("Master Merger|9|9", 500000, PlayerPrefs.GetInt("Achievements-" + "Master Merger|9|9") == 1, "Master MergerIcon");
        }
        else
        {
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Master Merger|" + a + "|9", 0);
            }
            _allBlocksMergeAchievements[0] = new Achievement("Master Merger|1|9", 100, false, "Master MergerIcon");
            _allBlocksMergeAchievements[1] = new Achievement("Master Merger|2|9", 500, false, "Master MergerIcon");
            _allBlocksMergeAchievements[2] = new Achievement("Master Merger|3|9", 2000, false, "Master MergerIcon");
            _allBlocksMergeAchievements[3] = new Achievement("Master Merger|4|9", 5000, false, "Master MergerIcon");
            _allBlocksMergeAchievements[4] = new Achievement("Master Merger|5|9", 10000, false, "Master MergerIcon");
            _allBlocksMergeAchievements[5] = new Achievement("Master Merger|6|9", 20000, false, "Master MergerIcon");
            _allBlocksMergeAchievements[6] = new Achievement("Master Merger|7|9", 50000, false, "Master MergerIcon");
            _allBlocksMergeAchievements[7] = new Achievement("Master Merger|8|9", 100000, false, "Master MergerIcon");
            _allBlocksMergeAchievements[8] = new Achievement("Master Merger|9|9", 500000, false, "Master MergerIcon");


        }


    }

    /// <summary>
    /// Point Master thresholds are in points, from 10,000 to 10,000,000, all within int range.
    /// </summary>
    static void CreatePointAchievements()
    {

        _allPointAchievements = new Achievement[9];
        if (PlayerPrefs.HasKey("Achievements-" + "Point Master|1|9"))
        {
            _allPointAchievements[0] = new Achievement("Point Master|1|9", 10000, PlayerPrefs.GetInt("Achievements-" + "Point Master|1|9") == 1, "Point MasterIcon");
            _allPointAchievements[1] = new Achievement("Point Master|2|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Point Master|2|9") == 1, "Point MasterIcon");
            _allPointAchievements[2] = new Achievement("Point Master|3|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Point Master|3|9") == 1, "Point MasterIcon");
            _allPointAchievements[3] = new Achievement("Point Master|4|9", 200000, PlayerPrefs.GetInt("Achievements-" + "Point Master|4|9") == 1, "Point MasterIcon");
            _allPointAchievements[4] = new Achievement("Point Master|5|9", 500000, PlayerPrefs.GetInt("Achievements-" + "Point Master|5|9") == 1, "Point MasterIcon");
            _allPointAchievements[5] = new Achievement("Point Master|6|9", 1000000, PlayerPrefs.GetInt("Achievements-" + "Point Master|6|9") == 1, "Point MasterIcon");
            _allPointAchievements[6] = new Achievement("Point Master|7|9", 2000000, PlayerPrefs.GetInt("Achievements-" + "Point Master|7|9") == 1, "Point MasterIcon");
            _allPointAchievements[7] = new Achievement("Point Master|8|9", 5000000, PlayerPrefs.GetInt("Achievements-" + "Point Master|8|9") == 1, "Point MasterIcon");
            _allPointAchievements[8] = new Achievement("Point Master|9|9", 10000000, PlayerPrefs.GetInt("Achievements-" + "Point Master|9|9") == 1, "Point MasterIcon");
        }
        else
        {
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Point Master|" + a + "|9", 0);
            }
            _allPointAchievements[0] = new Achievement("Point Master|1|9", 10000, false, "Point MasterIcon");
            _allPointAchievements[1] = new Achievement("Point Master|2|9", 50000, false, "Point MasterIcon");
            _allPointAchievements[2] = new Achievement("Point Master|3|9", 100000, false, "Point MasterIcon");
            _allPointAchievements[3] = new Achievement("Point Master|4|9", 200000, false, "Point MasterIcon");
            _allPointAchievements[4] = new Achievement("Point Master|5|9", 500000, false, "Point MasterIcon");
            _allPointAchievements[5] = new Achievement("Point Master|6|9", 1000000, false, "Point MasterIcon");
            _allPointAchievements[6] = new Achievement("Point Master|7|9", 2000000, false, "Point MasterIcon");
            _allPointAchievements[7] = new Achievement("Point Master|8|9", 5000000, false, "Point MasterIcon");
            _allPointAchievements[8] = new Achievement("Point Master|9|9", 10000000, false, "Point MasterIcon");

        }




    }

    /// <summary>
    /// Break Enemy tiers run from 10 to 100,000 and are compared with a count of enemies broken.
    /// </summary>
    static void CreateBreakEnemyAchievements() {

        _allBreakEnemyAchievements = new Achievement[9];
        if (PlayerPrefs.HasKey("Achievements-" + "Break Enemy|1|9"))
        {
            _allBreakEnemyAchievements[0] = new Achievement("Break Enemy|1|9", 10, PlayerPrefs.GetInt("Achievements-" + "Break Enemy|1|9") == 1, "Break EnemyIcon");
            _allBreakEnemyAchievements[1] = new Achievement("Break Enemy|2|9", 100, PlayerPrefs.GetInt("Achievements-" + "Break Enemy|2|9") == 1, "Break EnemyIcon");
            _allBreakEnemyAchievements[2] = new Achievement("Break Enemy|3|9", 500, PlayerPrefs.GetInt("Achievements-" + "Break Enemy|3|9") == 1, "Break EnemyIcon");
            _allBreakEnemyAchievements[3] = new Achievement("Break Enemy|4|9", 1000, PlayerPrefs.GetInt("Achievements-" + "Break Enemy|4|9") == 1, "Break EnemyIcon");
            _allBreakEnemyAchievements[4] = new Achievement("Break Enemy|5|9", 5000, PlayerPrefs.GetInt("Achievements-" + "Break Enemy|5|9") == 1, "Break EnemyIcon");
            _allBreakEnemyAchievements[5] = new Achievement("Break Enemy|6|9", 10000, PlayerPrefs.GetInt("Achievements-" + "Break Enemy|6|9") == 1, "Break EnemyIcon");
            _allBreakEnemyAchievements[6] = new Achievement("Break Enemy|7|9", 20000, PlayerPrefs.GetInt("Achievements-" + "Break Enemy|7|9") == 1, "Break EnemyIcon");
            _allBreakEnemyAchievements[7] = new Achievement("Break Enemy|8|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Break Enemy|8|9") == 1, "Break EnemyIcon");
            _allBreakEnemyAchievements[8] = new Achievement("Break Enemy|9|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Break Enemy|9|9") == 1, "Break EnemyIcon");

        }
        else
        {
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Break Enemy|" + a + "|9", 0);
            }
            _allBreakEnemyAchievements[0] = new Achievement("Break Enemy|1|9", 10, false, "Break EnemyIcon");
            _allBreakEnemyAchievements[1] = new Achievement("Break Enemy|2|9", 100, false, "Break EnemyIcon");
            _allBreakEnemyAchievements[2] = new Achievement("Break Enemy|3|9", 500, false, "Break EnemyIcon");
            _allBreakEnemyAchievements[3] = new Achievement("Break Enemy|4|9", 1000, false, "Break EnemyIcon");
            _allBreakEnemyAchievements[4] = new Achievement("Break Enemy|5|9", 5000, false, "Break EnemyIcon");
            _allBreakEnemyAchievements[5] = new Achievement("Break Enemy|6|9", 10000, false, "Break EnemyIcon");
            _allBreakEnemyAchievements[6] = new Achievement("Break Enemy|7|9", 20000, false, "Break EnemyIcon");
            _allBreakEnemyAchievements[7] = new Achievement("Break Enemy|8|9", 50000, false, "Break EnemyIcon");
            _allBreakEnemyAchievements[8] = new Achievement("Break Enemy|9|9", 100000, false, "Break EnemyIcon");

        }


    }

    /// <summary>
    /// Cold Hearted tiers use the same ten-to-100,000 ladder as Break Enemy, under their own keys.
    /// </summary>
    static void CreateColdHeartedAchievements() {

        _allColdHeartedAchievements = new Achievement[9];
        if (PlayerPrefs.HasKey("Achievements-" + "Cold Hearted|1|9"))
        {
            _allColdHeartedAchievements[0] = new Achievement("Cold Hearted|1|9", 10, PlayerPrefs.GetInt("Achievements-" + "Cold Hearted|1|9") == 1, "Cold HeartedIcon");
            _allColdHeartedAchievements[1] = new Achievement("Cold Hearted|2|9", 100, PlayerPrefs.GetInt("Achievements-" + "Cold Hearted|2|9") == 1, "Cold HeartedIcon");
            _allColdHeartedAchievements[2] = new Achievement("Cold Hearted|3|9", 500, PlayerPrefs.GetInt("Achievements-" + "Cold Hearted|3|9") == 1, "Cold HeartedIcon");
            _allColdHeartedAchievements[3] = new Achievement("Cold Hearted|4|9", 1000, PlayerPrefs.GetInt("Achievements-" + "Cold Hearted|4|9") == 1, "Cold HeartedIcon");
            _allColdHeartedAchievements[4] = new Achievement("Cold Hearted|5|9", 5000, PlayerPrefs.GetInt("Achievements-" + "Cold Hearted|5|9") == 1, "Cold HeartedIcon");
            _allColdHeartedAchievements[5] = new Achievement("Cold Hearted|6|9", 10000, PlayerPrefs.GetInt("Achievements-" + "Cold Hearted|6|9") == 1, "Cold HeartedIcon");
            _allColdHeartedAchievements[6] = new Achievement("Cold Hearted|7|9", 20000, PlayerPrefs.GetInt("Achievements-" + "Cold Hearted|7|9") == 1, "Cold HeartedIcon");
            _allColdHeartedAchievements[7] = new Achievement("Cold Hearted|8|9", 50000, PlayerPrefs.GetInt("Achievements-" + "Cold Hearted|8|9") == 1, "Cold HeartedIcon");
            _allColdHeartedAchievements[8] = new Achievement("Cold Hearted|9|9", 100000, PlayerPrefs.GetInt("Achievements-" + "Cold Hearted|9|9") == 1, "Cold HeartedIcon");
        }
        else
        {
            for (int a = 1; a < 10; a++)
            {
                PlayerPrefs.SetInt("Achievements-" + "Cold Hearted|" + a + "|9", 0);
            }
            _allColdHeartedAchievements[0] = new Achievement("Cold Hearted|1|9", 10, false, "Cold HeartedIcon");
            _allColdHeartedAchievements[1] = new Achievement("Cold Hearted|2|9", 100, false, "Cold HeartedIcon");
            _allColdHeartedAchievements[2] = new Achievement("Cold Hearted|3|9", 500, false, "Cold HeartedIcon");
            _allColdHeartedAchievements[3] = new Achievement("Cold Hearted|4|9", 1000, false, "Cold HeartedIcon");
            _allColdHeartedAchievements[4] = new Achievement("Cold Hearted|5|9", 5000, false, "Cold HeartedIcon");
            _allColdHeartedAchievements[5] = new Achievement("Cold Hearted|6|9", 10000, false, "Cold HeartedIcon");
            _allColdHeartedAchievements[6] = new Achievement("Cold Hearted|7|9", 20000, false, "Cold HeartedIcon");
            _allColdHeartedAchievements[7] = new Achievement("Cold Hearted|8|9", 50000, false, "Cold HeartedIcon");
            _allColdHeartedAchievements[8] = new Achievement("Cold Hearted|9|9", 100000, false, "Cold HeartedIcon");


        }



    }

    /// <summary>
    /// Fills the list with a zero total for each of the ten categories, in the same order as the
    /// dictionary. It writes nothing to PlayerPrefs, and the caller must already have created the
    /// list, as LoadAllAchievementStates does.
    /// </summary>
    static void CreateAllAchievementStates() {
        _allAchievementsStates.Add(new AchievementState("Lord Red", 0));
        _allAchievementsStates.Add(new AchievementState("Yellow Crown", 0));
        _allAchievementsStates.Add(new AchievementState("Prince Of Green", 0));
        _allAchievementsStates.Add(new AchievementState("Blue Queen", 0));
        _allAchievementsStates.Add(new AchievementState("Royal Purple", 0));
        _allAchievementsStates.Add(new AchievementState("Chain Mage", 0));
        _allAchievementsStates.Add(new AchievementState("Master Merger", 0));
        _allAchievementsStates.Add(new AchievementState("Point Master", 0));
        _allAchievementsStates.Add(new AchievementState("Break Enemy", 0));
        _allAchievementsStates.Add(new AchievementState("Cold Hearted", 0));
    }

    /// <summary>
    /// Always starts from a fresh list. Only the Lord Red total key is tested. When it is missing,
    /// every total starts at 0. Otherwise each total is read from "Achievements-" plus the category
    /// name. These keys have no "|n|9" suffix, so they never collide with the tier completion
    /// flags.
    /// </summary>
    static void LoadAllAchievementStates() {

        _allAchievementsStates = new List<AchievementState>();
        if (!PlayerPrefs.HasKey("Achievements-" + "Lord Red")) {
            CreateAllAchievementStates();
        }
        else {
            // GetInt returns 0 for any of these keys that is absent, so a missing total other than
            // Lord Red starts at zero instead of failing.
            _allAchievementsStates.Add(new AchievementState("Lord Red", PlayerPrefs.GetInt("Achievements-Lord Red")));
            _allAchievementsStates.Add(new AchievementState("Yellow Crown", PlayerPrefs.GetInt("Achievements-Yellow Crown")));
            _allAchievementsStates.Add(new AchievementState("Prince Of Green", PlayerPrefs.GetInt("Achievements-Prince Of Green")));
            _allAchievementsStates.Add(new AchievementState("Blue Queen", PlayerPrefs.GetInt("Achievements-Blue Queen")));
            _allAchievementsStates.Add(new AchievementState("Royal Purple", PlayerPrefs.GetInt("Achievements-Royal Purple")));
            _allAchievementsStates.Add(new AchievementState("Chain Mage", PlayerPrefs.GetInt("Achievements-Chain Mage")));
            _allAchievementsStates.Add(new AchievementState("Master Merger", PlayerPrefs.GetInt("Achievements-Master Merger")));
            _allAchievementsStates.Add(new AchievementState("Point Master", PlayerPrefs.GetInt("Achievements-Point Master")));
            _allAchievementsStates.Add(new AchievementState("Break Enemy", PlayerPrefs.GetInt("Achievements-Break Enemy")));
            _allAchievementsStates.Add(new AchievementState("Cold Hearted", PlayerPrefs.GetInt("Achievements-Cold Hearted")));

        }

    }

    /// <summary>
    /// Builds the dictionary locally and publishes it with one assignment at the end.
    /// Dictionary.Add throws on a duplicate key, so the ten names must stay distinct. If an Add
    /// throws, the previous dictionary stays in place.
    /// </summary>
    static void AddAllAchievementArraysToAchievementsDict() {
        Dictionary<string, Achievement[]> dict = new Dictionary<string, Achievement[]>();
        dict.Add("Lord Red", _allMerge0Achievements);
        dict.Add("Yellow Crown", _allMerge1Achievements);
        dict.Add("Prince Of Green", _allMerge2Achievements);
        dict.Add("Blue Queen", _allMerge3Achievements);
        dict.Add("Royal Purple", _allMerge4Achievements);
        dict.Add("Chain Mage", _allChainMergeAchievements);
        dict.Add("Master Merger", _allBlocksMergeAchievements);
        dict.Add("Point Master", _allPointAchievements);
        dict.Add("Break Enemy", _allBreakEnemyAchievements);
        dict.Add("Cold Hearted", _allColdHeartedAchievements);

        AllAchievementsArraysDict = dict;

    }
    #endregion



    #region Get Methods
    /// <summary>
    /// Public lookup by exact, case-sensitive category name that returns the first match. The
    /// returned object is the live entry, so changes made through it affect later checks.
    /// </summary>
    public static AchievementState GetAchievementStateByName(string name) {
        string nameToLookFor = name;
        for (int a = 0; a < _allAchievementsStates.Count; a++)
        {
            if (_allAchievementsStates[a].Name == nameToLookFor)
            {
                return _allAchievementsStates[a];
            }
        }
        // Also thrown when the state list lacks the name, so callers should expect an exception
        // here rather than null.
        throw new System.Exception("Couldn't find the achievement state: " + nameToLookFor);
    }

    /// <summary>
    /// Maps a merge color id to its category name: 0 Lord Red, 1 Yellow Crown, 2 Prince Of Green, 3
    /// Blue Queen, 4 Royal Purple. Any other id leaves the name empty, so no state matches and the
    /// exception message ends with an empty name.
    /// </summary>
    static AchievementState GetMergedAchievementState(int color) {
        string nameToLookFor = string.Empty;
        switch (color) {
            
			case 0:
				nameToLookFor = "Lord Red";
				break;
			case 1:
				nameToLookFor = "Yellow Crown";
				break;
			case 2:
				nameToLookFor = "Prince Of Green";
				break;
			case 3:
				nameToLookFor = "Blue Queen";
				break;
			case 4:
				nameToLookFor = "Royal Purple";
				break;
		}
        for (int a = 0; a < _allAchievementsStates.Count; a++)
        {
            if (_allAchievementsStates[a].Name == nameToLookFor)
            {
                return _allAchievementsStates[a];
            }
        }
        throw new System.Exception("Couldn't find the achievement state: " + nameToLookFor);
    }

    /// <summary>
    /// This and the four getters below repeat the same linear search with a fixed name. Each throws
    /// if initialization did not produce that name.
    /// </summary>
    static AchievementState GetChainMergeAchievementState() {
		string nameToLookFor = "Chain Mage";
        for (int a = 0; a < _allAchievementsStates.Count; a++)
        {
            if (_allAchievementsStates[a].Name == nameToLookFor)
            {
                return _allAchievementsStates[a];
            }
        }
        throw new System.Exception("Couldn't find the achievement state: " + nameToLookFor);
    }

    /// <summary>
    /// Returns the total fed by AddToBlocksMergeAchievementTotal, one per tile merged.
    /// </summary>
    static AchievementState GetBlocksMergeAchievementState() {

        string nameToLookFor = "Master Merger";
        for (int a = 0; a < _allAchievementsStates.Count; a++)
        {
            if (_allAchievementsStates[a].Name == nameToLookFor)
            {
                return _allAchievementsStates[a];
            }
        }
        throw new System.Exception("Couldn't find the achievement state: " + nameToLookFor);
    }

    /// <summary>
    /// Returns the total fed by AddToPointAchievementTotal.
    /// </summary>
    static AchievementState GetPointAchievementState() {

        string nameToLookFor = "Point Master";
        for (int a = 0; a < _allAchievementsStates.Count; a++)
        {
            if (_allAchievementsStates[a].Name == nameToLookFor)
            {
                return _allAchievementsStates[a];
            }
        }
        throw new System.Exception("Couldn't find the achievement state: " + nameToLookFor);

    }

    /// <summary>
    /// Returns the total fed one at a time by AddToBreakEnemyAchievementTotal.
    /// </summary>
    static AchievementState GetBreakEnemyAchievementState() {

        string nameToLookFor = "Break Enemy";
        for (int a = 0; a < _allAchievementsStates.Count; a++)
        {
            if (_allAchievementsStates[a].Name == nameToLookFor)
            {
                return _allAchievementsStates[a];
            }
        }
        throw new System.Exception("Couldn't find the achievement state: " + nameToLookFor);


    }

    /// <summary>
    /// Returns the total fed by AddToColdHeartedAchievementTotal with caller-chosen amounts.
    /// </summary>
    static AchievementState GetColdHeartedAchievementState() {

        string nameToLookFor = "Cold Hearted";
        for (int a = 0; a < _allAchievementsStates.Count; a++)
        {
            if (_allAchievementsStates[a].Name == nameToLookFor)
            {
                return _allAchievementsStates[a];
            }
        }
        throw new System.Exception("Couldn't find the achievement state: " + nameToLookFor);

    }

    /// <summary>
    /// Uses the same color-to-name mapping as GetMergedAchievementState. The two switches must stay
    /// in step, or one color's total would be checked against another color's tiers. An unknown id
    /// gives an empty key, which ContainsKey rejects, so the exception is thrown.
    /// </summary>
    static Achievement[] GetMergeAchievementArray(int color) {

        string nameToLookFor = string.Empty;
        switch (color) {
			case 0:
				nameToLookFor = "Lord Red";
				break;
			case 1:
				nameToLookFor = "Yellow Crown";
				break;
			case 2:
				nameToLookFor = "Prince Of Green";
				break;
			case 3:
				nameToLookFor = "Blue Queen";
				break;
			case 4:
				nameToLookFor = "Royal Purple";
				break;
		}
        // AllAchievementsArraysDict must already exist here, so this getter also requires
        // CreateAllMergeAchievementData to have run.
        if (AllAchievementsArraysDict.ContainsKey(nameToLookFor))
        {
            return AllAchievementsArraysDict[nameToLookFor];
        }
        throw new System.Exception("Couldn't find the key " + nameToLookFor + " in the dictionary _allMergedAchievementArraysDict");
    }

    /// <summary>
    /// These fixed-key lookups each throw if the dictionary lacks their key, and throw a
    /// NullReferenceException if called before initialization.
    /// </summary>
    static Achievement[] GetChainMergeAchievementArray()
    {
        if (AllAchievementsArraysDict.ContainsKey("Chain Mage"))
        {
            return AllAchievementsArraysDict["Chain Mage"];
        }
        throw new System.Exception("Couldn't find the key Chain Mage in the dictionary _allMergedAchievementArraysDict");
    }

    static Achievement[] GetBlocksMergeAchievementArray()
    {
        if (AllAchievementsArraysDict.ContainsKey("Master Merger"))
        {
            return AllAchievementsArraysDict["Master Merger"];
        }
        throw new System.Exception("Couldn't find the key Master Merger in the dictionary _allMergedAchievementArraysDict");
    }

    static Achievement[] GetPointAchievementArray()
    {
        if (AllAchievementsArraysDict.ContainsKey("Point Master"))
        {
            return AllAchievementsArraysDict["Point Master"];
        }
        throw new System.Exception("Couldn't find the key Point Master in the dictionary _allMergedAchievementArraysDict");
    }

    static Achievement[] GetBreakEnemyAchievementArray()
    {
        if (AllAchievementsArraysDict.ContainsKey("Break Enemy"))
        {
            return AllAchievementsArraysDict["Break Enemy"];
        }
        throw new System.Exception("Couldn't find the key Break Enemy in the dictionary _allMergedAchievementArraysDict");
    }

    /// <summary>
    /// Returns the same array object stored in the dictionary, so Completed flags set by the check
    /// are visible to any other holder of it.
    /// </summary>
    static Achievement[] GetColdHeartedAchievementArray()
    {
        if (AllAchievementsArraysDict.ContainsKey("Cold Hearted"))
        {
            return AllAchievementsArraysDict["Cold Hearted"];
        }
        throw new System.Exception("Couldn't find the key Cold Hearted in the dictionary _allMergedAchievementArraysDict");
    }
    #endregion


}
