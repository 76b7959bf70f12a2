/*
 * Tracks the current tutorial step and, on every fixed step, checks set cells of the
 * ManagerMono.Tiles grid to see whether the player has done what that step asks. A step counts as
 * done when the watched cells are empty or lose their model, or, for rotating, when
 * Tile.CanFuseTiles returns 2 for the pair. It then plays the extra-moves sound and asks the
 * tutorial screen to load the next screen or hide. The checks repeat on every fixed step for as
 * long as both the state and the condition hold.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;
    public bool isInTutorial;

    // Returns the status of a tutorial
    public TutorialState tutorialState { get; private set; }

    #region PRIVATE

    /// <summary>
    /// Set when the bomb step ends. ClickingBomb ignores cell [5,7] until this time.
    /// </summary>
    private float bombClickCheckTime; // calculte if 0.5 seconds has passed

    #endregion

    private void Awake()
    {
        // Each Awake overwrites the static, so the last one woken wins.
        instance = this;
        tutorialState = TutorialState.Nothing;
    }

    public void SetTutorialState(TutorialState state)
    {
        tutorialState = state;
        // Keeps the flag in step: true for every state except Nothing.
        isInTutorial = state != TutorialState.Nothing;
    }

    private void FixedUpdate()
    {
        if (tutorialState == TutorialState.RotatingTiles)
        {
            if (Tile.CanFuseTiles(ManagerMono.Tiles[3, 3], ManagerMono.Tiles[3, 4]) == 2) // tiles can fuse as a bomb
            {
                AudioManagerMono.Instance.PlayExtraMovesSound();
                ScreenManager.Instance.TutorialScreen.LoadNextTutorialScreen();
            }
        }
        else if (tutorialState == TutorialState.FusingSameColorTiles)
        {
            if (ManagerMono.Tiles[3, 3] == null || ManagerMono.Tiles[3, 3].GetModel() == null) // tiles have fused
            {
                AudioManagerMono.Instance.PlayExtraMovesSound();
                ScreenManager.Instance.TutorialScreen.LoadNextTutorialScreen();
            }
        }
        else if (tutorialState == TutorialState.FusingDifColorTiles)
        {
            // Keeps the colliders of [3,3] and [3,4] off for this whole step, switching them off
            // again whenever they are found on.
            if (ManagerMono.Tiles[3, 3] != null && ManagerMono.Tiles[3, 3].GetModel() != null && ManagerMono.Tiles[3, 3].GetModel().collider.enabled == true)
            {
                ManagerMono.Tiles[3, 3].GetModel().collider.enabled = false;
            }

            if (ManagerMono.Tiles[3, 4] != null && ManagerMono.Tiles[3, 4].GetModel() != null && ManagerMono.Tiles[3, 4].GetModel().collider.enabled == true)
            {
                ManagerMono.Tiles[3, 4].GetModel().collider.enabled = false;
            }


            // Either cell of the pair being empty is enough.
            if (ManagerMono.Tiles[1, 3] == null || ManagerMono.Tiles[1, 3].GetModel() == null || // tiles have fused
                    ManagerMono.Tiles[1, 4] == null || ManagerMono.Tiles[1, 4].GetModel() == null)
            {
                AudioManagerMono.Instance.PlayExtraMovesSound();
                ScreenManager.Instance.TutorialScreen.LoadNextTutorialScreen();
            }
        }
        else if (tutorialState == TutorialState.FusingBomb)
        {
            if (ManagerMono.Tiles[1, 3] != null && ManagerMono.Tiles[1, 3].GetModel() != null && ManagerMono.Tiles[1, 3].GetModel().collider.enabled == true)
            {
                ManagerMono.Tiles[1, 3].GetModel().collider.enabled = false;
            }

            if (ManagerMono.Tiles[1, 4] != null && ManagerMono.Tiles[1, 4].GetModel() != null && ManagerMono.Tiles[1, 4].GetModel().collider.enabled == true)
            {
                ManagerMono.Tiles[1, 4].GetModel().collider.enabled = false;
            }

            // Any one of the four cells being empty ends the step.
            if (ManagerMono.Tiles[5, 4] == null || ManagerMono.Tiles[5, 4].GetModel() == null || // tiles have made the bomb
                ManagerMono.Tiles[5, 5] == null || ManagerMono.Tiles[5, 5].GetModel() == null ||
                ManagerMono.Tiles[5, 6] == null || ManagerMono.Tiles[5, 6].GetModel() == null ||
                ManagerMono.Tiles[5, 7] == null || ManagerMono.Tiles[5, 7].GetModel() == null)
            {
                AudioManagerMono.Instance.PlayExtraMovesSound();
                ScreenManager.Instance.TutorialScreen.LoadNextTutorialScreen();
                // Example: a bomb made at t = 10 is checked for clicks from t = 10.5. For that
                // half second, an empty [5,7] left from this step's check is not read as a click.
                bombClickCheckTime = Time.time + 0.5f;
            }
        }
        else if (tutorialState == TutorialState.ClickingBomb)
        {
            // After DisableAllTiles, only the collider at [5,7] is switched back on, and this
            // repeats each fixed step.
            ManagerMono.Instance.DisableAllTiles();
            if (ManagerMono.Tiles[5, 7] != null && ManagerMono.Tiles[5, 7].GetModel() != null)
            {
                ManagerMono.Tiles[5, 7].GetModel().collider.enabled = true;
            }

            if (bombClickCheckTime < Time.time)
            {
                if (ManagerMono.Tiles[5, 7] == null || ManagerMono.Tiles[5, 7].GetModel() == null)
                {
                    AudioManagerMono.Instance.PlayExtraMovesSound();
                    ScreenManager.Instance.TutorialScreen.HideTutorialScreen();
                }
            }
        }
        else if (tutorialState == TutorialState.HittingEnemy)
        {
            if (ManagerMono.Tiles[1, 2] == null || ManagerMono.Tiles[1, 2].GetModel() == null)
            {
                AudioManagerMono.Instance.PlayExtraMovesSound();
                ScreenManager.Instance.TutorialScreen.HideTutorialScreen();
            }
        }
    }

    /// <summary>
    /// SelectingThunder and ClickingThunder have no check in FixedUpdate, so nothing moves them on
    /// from here.
    /// </summary>
    public enum TutorialState
    {
        Nothing,
        RotatingTiles,
        FusingSameColorTiles,
        FusingDifColorTiles,
        FusingBomb,
        ClickingBomb,
        SelectingThunder,
        ClickingThunder,
        HittingEnemy
    }
}
