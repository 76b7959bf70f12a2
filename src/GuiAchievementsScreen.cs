/*
 * Drives the achievements screen: on Show it moves its panel into view on top and refreshes
 * progress bars from achievement data and saved world stars. Each achievement group fills its bar
 * a tenth per tier, dimming the numbers of tiers already done, and each world's bar shows its
 * stars toward 75. Escape closes this screen together with the settings screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiAchievementsScreen : GuiScreen
{
    UIPanel mainPanel;

    string[] worldNames = { "Big Lover", "Mellow Fellow", "Green Win", "Cold Flyer", "Thunder Wonder", "Tasty Orange", "Hue Wee", "Feline Feeling", "Smelly Jelly", "Problem Solver" };


    public GuiAchievementsScreen(GameObject go, Dictionary<string, UIButton> buttonsDict, Dictionary<string, UISprite> spritesDict, Dictionary<string, UILabel> labelsDict)
        : base(go, buttonsDict, spritesDict, labelsDict)
    {
        mainPanel = go.transform.FindChild("GuiAchievementsScreenPanel").GetComponent<UIPanel>();

        // Every button gets a click handler that only plays the click sound.
        foreach (UIButton button in buttonsDict.Values)
        {
            ButtonClickEventMono buttonClickEventMono = button.gameObject.AddComponent<ButtonClickEventMono>();

            buttonClickEventMono.ClickedEvent += () => 
            {
                AudioManagerMono.Instance.PlayButtonClickedSound();
            };
        }

        // The screen starts hidden until Show is called.
        Hide();
    }

    public override void Show()
    {
        // Resetting the panel's y to 0 and raising it to the highest depth before showing puts it
        // over other panels.
        mainPanel.transform.localPosition = new Vector3(mainPanel.transform.localPosition.x, 0, mainPanel.transform.localPosition.z);
        mainPanel.depth = ScreenManager.Instance.CurrentHighestPanelDepth;
        base.Show();

        UpdateScreen();
    }

    private void UpdateScreen()
    {
        foreach (Achievement[] achievements in AchievementManagerHelper.AllAchievementsArraysDict.Values)
        {
            // Only the first nine tiers are read; if all nine are completed the bar's fill is not
            // written.
            for (int i = 0; i < 9; i++)
            {
                // The part before '|' keys the saved state and the sprite and label names.
                string[] achievementPartName = achievements[i].name.Split('|');

                float fillAmount = 0;

                if (!achievements[i].Completed)
                {
                    AchievementState achievementCurrentState = AchievementManagerHelper.GetAchievementStateByName(achievementPartName[0]);

                    if (i > 0)
                    {
                        int achievementCurrentAmount = achievementCurrentState.amount;
                        // Each tier occupies a tenth of the bar; e.g. tier 2 at 300 after tier 1
                        // at 200 with 250 reached gives 50 left of 100, 0.5 done, fill 0.2 + 0.05
                        // = 0.25.
                        int amountLeftForCurrentLocation = achievements[i].amount - achievementCurrentAmount;
                        int differenceBetweenAmountsPreviousAndCurrentLocation = achievements[i].amount - achievements[i - 1].amount;
                        float percentageLeftFromPreviousLocation = (float) amountLeftForCurrentLocation / differenceBetweenAmountsPreviousAndCurrentLocation;
                        float percentageOfBarCompleted = 1 - percentageLeftFromPreviousLocation;

                        fillAmount = i * 0.1f + (percentageOfBarCompleted * 0.1f);
                    }
                    else
                    {
                        fillAmount = (float)achievementCurrentState.amount / achievements[i].amount * 0.1f;
                    }
                    
                    Sprites[achievementPartName[0] + "BarFg"].fillAmount = fillAmount;
                    // Stops at the first incomplete tier so later tiers keep full label alpha.
                    break;
                }
                else
                {
                    Labels[achievementPartName[0] + "Numbers" + (i + 1)].alpha = 0.2f;
                }
            }
        }

        for (int i = 0; i < ManagerMono.NumberOfWorlds; i++)
        {
            // worldNames has ten entries, so NumberOfWorlds must not exceed ten; e.g. 50 stars
            // gives 50 / 75 ≈ 0.67.
            Sprites[worldNames[i] + "BarFg"].fillAmount = (float) Player.AllSavedWorldData[i].StarsEarned / 75;
        }
    }

    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ScreenManager.Instance.currentActiveScreen == this && ScreenManager.Instance.CanClickButtons)
            {
                AudioManagerMono.Instance.PlayButtonClickedSound();
                ScreenManager.Instance.Hide(ScreenManager.Instance.AchievementsScreen);
                ScreenManager.Instance.Hide(ScreenManager.Instance.SettingsScreen);
            }
        }
    }
}
