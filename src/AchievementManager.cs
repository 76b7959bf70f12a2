/*
 * Turns achievement progress into on-screen notices that play one at a time. Each AddTo...Total
 * method passes the update to AchievementManagerHelper, then asks it which achievements are
 * completed and calls DisplayAchievement for each one. DisplayAchievement creates the notice
 * prefab under the object tagged "Level", fills in its labels and icon, and queues it under an
 * increasing key. ShowPrompt plays a notice, waits for its animation, removes it from the queue,
 * then starts the waiting notice with the smallest key. All state is static, so every caller
 * shares one queue.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

public class AchievementManager  {

    /// <summary>
    /// Keys come from myKeyValue, so the smallest key is always the oldest waiting notice; an entry
    /// leaves only when its ShowPrompt finishes.
    /// </summary>
    private static Dictionary<int, AchievementContainer> achievementQueue = new Dictionary<int, AchievementContainer>();
    /// <summary>
    /// True while a ShowPrompt coroutine is playing, so AddPromptToQueue starts a new coroutine
    /// only when nothing is on screen.
    /// </summary>
    private static bool isShowingAchievement = false;

    /// <summary>
    /// DisplayAchievement post-increments this and nothing here resets it, so queued notices get
    /// distinct, increasing keys starting at 0.
    /// </summary>
    private static int myKeyValue = 0;

    public class AchievementContainer {

        public int id;
        public GameObject go;
        
        public AchievementContainer(int id, GameObject go) {
            this.id = id;
            this.go = go;
        }

    }

    public static void CreateAllAchievements() {
        AchievementManagerHelper.CreateAllMergeAchievementData();
    }

    /// <summary>
    /// Each Check method calls DisplayAchievement for every achievement the helper reports as
    /// completed, then returns that same list.
    /// </summary>
    private static List<Achievement> CheckForMergeAchievements() {

        List<Achievement> completedAchievements = AchievementManagerHelper.CheckForCompletedMergeAchievements();

        foreach (Achievement completeAchievement in completedAchievements) {
            DisplayAchievement(completeAchievement.name);
        }

        return completedAchievements;
    }

    private static List<Achievement> CheckForChainMergeAchievements() {

        List<Achievement> completedAchievements = AchievementManagerHelper.CheckForCompletedChainMergeAchievements();

        foreach (Achievement completeAchievement in completedAchievements) {
            DisplayAchievement(completeAchievement.name);
        }

        return completedAchievements;
    }

    private static List<Achievement> CheckForBlocksMergeAchievements() {

        List<Achievement> completedAchievements = AchievementManagerHelper.CheckForCompletedBlocksMergeAchievements();

        foreach (Achievement completeAchievement in completedAchievements) {
            DisplayAchievement(completeAchievement.name);
        }

        return completedAchievements;
    }

    private static List<Achievement> CheckForPointAchievements() {

        List<Achievement> completedAchievements = AchievementManagerHelper.CheckForCompletedPointAchievements();

        foreach (Achievement completeAchievement in completedAchievements) {
            DisplayAchievement(completeAchievement.name);
        }

        return completedAchievements;
    }

    private static List<Achievement> CheckForBreakEnemyAchievements() {

        List<Achievement> completedAchievements = AchievementManagerHelper.CheckForCompletedBreakEnemyAchievements();

        foreach (Achievement completeAchievement in completedAchievements) {
            DisplayAchievement(completeAchievement.name);
        }

        return completedAchievements;
    }

    private static List<Achievement> CheckForColdHeartedAchievements() {

        List<Achievement> completedAchievements = AchievementManagerHelper.CheckForCompletedColdHeartedAchievements();

        foreach (Achievement completeAchievement in completedAchievements) {
            DisplayAchievement(completeAchievement.name);
        }

        return completedAchievements;
    }

    /// <summary>
    /// All three totals are updated before any check runs, so each check sees current counts for
    /// the same merge.
    /// </summary>
    public static void AddToMergedAchievementTotal(List<Tile> tiles) {
        AchievementManagerHelper.AddToMergedAchievementTotal(tiles);
        AchievementManagerHelper.AddToChainMergeAchievementTotal(tiles);
        AchievementManagerHelper.AddToBlocksMergeAchievementTotal(tiles);
        //check if any of these updated totals have any achievements that are now finished
        CheckForMergeAchievements();
        CheckForChainMergeAchievements();
        CheckForBlocksMergeAchievements();
    }

    public static void AddToPointAchievementTotal(int points) {
        AchievementManagerHelper.AddToPointAchievementTotal(points);
        CheckForPointAchievements();
    }

    public static void AddToBreakEnemyAchievementTotal() {
        AchievementManagerHelper.AddToBreakEnemyAchievementTotal();
        CheckForBreakEnemyAchievements();
    }

    public static void AddToColdHeartedAchievementTotal(int amount) {
        AchievementManagerHelper.AddToColdHeartedAchievementTotal(amount);
        CheckForColdHeartedAchievements();
    }

    public static void DisplayAchievement(string achievementName) {
        
        GameObject achievementGameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Achievements/AchievementParent") as GameObject) as GameObject;
        achievementGameObject.transform.parent = GameObject.FindGameObjectWithTag("Level").transform;
        achievementGameObject.transform.localScale = Vector3.one;
        // Expects "name|progress|target". For example, "Merger|10|10" shows "Merger" and
        // "(10/10)". A string with fewer than three parts throws IndexOutOfRangeException.
        string[] nameAndProgress = achievementName.Split('|');
        achievementGameObject.transform.FindChild("TrophyName").GetComponent<UILabel>().text = nameAndProgress[0];
        achievementGameObject.transform.FindChild("AchievementNumber").GetComponent<UILabel>().text = "(" + nameAndProgress[1] + "/" + nameAndProgress[2] + ")";
        // The icon path is built from the first part of the string. If no resource matches, the
        // "as" cast leaves the texture null.
        achievementGameObject.transform.FindChild("Icon").GetComponent<UITexture>().mainTexture = Resources.Load("Sources/NewSources/UITextures/" + nameAndProgress[0]) as Texture2D;
        AchievementContainer achievementContainer = new AchievementContainer(myKeyValue++, achievementGameObject);
        AddPromptToQueue(achievementContainer);
    }

    private static void AddPromptToQueue(AchievementContainer achievementContainer) {

        // Dictionary.Add throws on a duplicate key, which the ever-increasing counter avoids.
        achievementQueue.Add(achievementContainer.id, achievementContainer);

        // When a notice is already playing, this one just waits in the queue until the running
        // coroutine chains to it.
        if (!isShowingAchievement) {
            ManagerMono.Instance.StartCoroutine(ShowPrompt(achievementContainer));
        }
    }

    private static IEnumerator ShowPrompt(AchievementContainer achievementContainer) {

        isShowingAchievement = true;
        achievementContainer.go.animation.Play();
        AudioManagerMono.Instance.PlayAchievementUnlockedSound();

        // Waits for the "ShowAchievement" clip's length plus a quarter second, so a 2 s clip gives
        // 2.25 s.
        yield return new WaitForSeconds(achievementContainer.go.animation["ShowAchievement"].length + .25f);
        
        // Looks up the entry whose container id matches and removes it by that key. Keys equal
        // ids, so this removes the notice that just finished.
        achievementQueue.Remove(achievementQueue.FirstOrDefault(x => x.Value.id == achievementContainer.id).Key);
        
        // Cleared before chaining. The next coroutine sets the flag again right away, because
        // StartCoroutine runs it up to its first yield.
        isShowingAchievement = false;

        // Chains the oldest waiting notice, so notices keep playing in order until the queue is empty.
        if (achievementQueue.Count > 0) {
            ManagerMono.Instance.StartCoroutine(ShowPrompt(achievementQueue[achievementQueue.Keys.Min()]));
        }
    }
}
