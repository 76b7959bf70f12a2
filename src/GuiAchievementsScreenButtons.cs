/*
 * Handles the achievements screen's buttons: closing the screen, and posting trophy or world-star
 * progress to Twitter and Facebook through the GameTwitter and GameFacebook singletons. Trophy
 * buttons fetch a tiered Achievement array by a constant key and take a display name from the
 * first tier's name. They then choose between a finished message, quoting the last tier's amount,
 * and a progress message, quoting the current AchievementState amount. Star buttons read one
 * world's StarsEarned from Player.AllSavedWorldData and compare it with the 75-star maximum. The
 * class holds no fields; it relies only on static helpers and the private constants at its end.
 */
using System;
using UnityEngine;

/// <summary>
/// Every public method here takes no arguments, so each can be hooked to a UI button's click event.
/// The constants the methods depend on are declared at the bottom of the class.
/// </summary>
public class GuiAchievementsScreenButtons : MonoBehaviour
{
    #region GuiAchievementsScreenButtons members
	
	#region MonoBehaviour Functions
    #region Button Member Functions
	/// <summary>
	/// Does nothing unless ScreenManager.Instance.CanClickButtons is true, so a click made while
	/// clicks are blocked is dropped, not deferred.
	/// </summary>
	public void CloseButton()
	{
        if (ScreenManager.Instance.CanClickButtons == true) {
	        // Hides the achievements screen and then the settings screen in one click. The credits
	        // screen's close button does the same pair of hides, but without the click guard.
	        ScreenManager.Instance.Hide(ScreenManager.Instance.AchievementsScreen);
	        ScreenManager.Instance.Hide(ScreenManager.Instance.SettingsScreen);
        }
	}

    /// <summary>
    /// Tweets the Master Merger trophy: the finished text when the last tier is completed,
    /// otherwise the running count. The lookup, the name derivation and both formats are repeated
    /// in each of the other nine trophy tweet methods, so a change to the message has to be made in
    /// every one.
    /// </summary>
    public void MasterMergerTwitter()
    {
        // The lookup must find the MASTER_MERGER key and return at least LAST_TIER + 1 = 9
        // entries, because indices 0 and 8 are read below with no length check.
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[MASTER_MERGER];
        // Keeps the text before the first '|' of tier 0's name: a name "A|B" splits into {"A","B"}
        // and [0] gives "A". A name without '|' is kept whole. The result is both the quoted title
        // and the key for the state lookup in the else branch.
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        // Only the highest tier decides; if lower tiers are completed but tier 8 is not, the
        // progress message is still sent.
        if (achievements[LAST_TIER].Completed)
        {
            // {0:n0} prints the amount with group separators and no decimals in the current
            // culture. For example, 12500 becomes "12,500" under en-US, giving "12,500 Blocks
            // Merged! Just got the ..." followed by the title. The number comes from the last
            // tier's own amount field, not from the AchievementState.
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    BLOCKS_MERGED,
                    trophyName));
        }
        else
        {
            // Progress comes from the AchievementState found by the stripped name, so that name
            // must match the state's name exactly for the lookup to return it.
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            // Uses the same "{0:n0} {1}!" lead as the finished tweet; only the wording after it
            // changes to the in-progress phrase.
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    BLOCKS_MERGED,
                    trophyName));
        }
    }

    /// <summary>
    /// Same flow as MasterMergerTwitter, keyed by CHAIN_MAGE, with CHAIN_FUSES as the counter
    /// label.
    /// </summary>
    public void ChainMageTwitter()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[CHAIN_MAGE];
        // The trophy title is again the part of tier 0's name before the first '|'.
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    CHAIN_FUSES,
                    trophyName));
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    CHAIN_FUSES,
                    trophyName));
        }
    }

    /// <summary>
    /// Unlike most trophy tweets, this one quotes the FREEDOM constant as the title instead of the
    /// derived trophyName. trophyName is still computed because the progress branch needs it for
    /// the AchievementState lookup.
    /// </summary>
    public void ColdHeartedTwitter()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[COLD_HEARTED];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    BLOCKS_LIBERATED,
                    FREEDOM));
        }
        else
        {
            // The state is looked up by the derived name even though the tweet shows FREEDOM, so
            // changing FREEDOM alters only the displayed text, not which progress is read.
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    BLOCKS_LIBERATED,
                    FREEDOM));
        }
    }

    /// <summary>
    /// Like ColdHeartedTwitter, it shows a fixed title, TONES, while the progress branch still keys
    /// its AchievementState lookup by the derived name.
    /// </summary>
    public void BreakEnemyTwitter()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[BREAK_ENEMY];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    ENEMIES_BROKEN,
                    TONES));
        }
        else
        {
            // Progress is read under the name taken from tier 0, not under TONES.
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    ENEMIES_BROKEN,
                    TONES));
        }
    }

    /// <summary>
    /// Same pattern as the other trophy tweets, labelled POINTS_EARNED. With n0, a large total such
    /// as 1234567 reads "1,234,567" under en-US.
    /// </summary>
    public void PointMasterTwitter()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[POINT_MASTER];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    POINTS_EARNED,
                    trophyName));
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    POINTS_EARNED,
                    trophyName));
        }
    }

    /// <summary>
    /// Tweets the Lord Red trophy, keyed by LORD_RED and labelled RED_FUSES. The title is derived
    /// from tier 0 as in MasterMergerTwitter.
    /// </summary>
    public void LordRedTwitter()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[LORD_RED];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    RED_FUSES,
                    trophyName));
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    RED_FUSES,
                    trophyName));
        }
    }

    /// <summary>
    /// Tweets the Royal Purple trophy, keyed by ROYAL_PURPLE and labelled PURPLE_FUSES.
    /// </summary>
    public void RoyalPurpleTwitter()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[ROYAL_PURPLE];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    PURPLE_FUSES,
                    trophyName));
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    PURPLE_FUSES,
                    trophyName));
        }
    }

    /// <summary>
    /// Tweets the Blue Queen trophy, keyed by BLUE_QUEEN and labelled BLUE_FUSES.
    /// </summary>
    public void BlueQueenTwitter()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[BLUE_QUEEN];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    BLUE_FUSES,
                    trophyName));
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    BLUE_FUSES,
                    trophyName));
        }
    }

    /// <summary>
    /// Tweets the Yellow Crown trophy, keyed by YELLOW_CROWN and labelled YELLOW_FUSES.
    /// </summary>
    public void YellowCrownTwitter()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[YELLOW_CROWN];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    YELLOW_FUSES,
                    trophyName));
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    YELLOW_FUSES,
                    trophyName));
        }
    }

    /// <summary>
    /// Tweets the Prince Of Green trophy, keyed by PRINCE_OF_GREEN and labelled GREEN_FUSES.
    /// </summary>
    public void PrinceOfGreenTwitter()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[PRINCE_OF_GREEN];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " Just got the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievements[LAST_TIER].amount,
                    GREEN_FUSES,
                    trophyName));
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameTwitter.instance.PostStatus(
                string.Format("{0:n0} {1}!" + " On my way to getting the \"{2}\" Trophy in #Coolorino @coolorino",
                    achievementState.amount,
                    GREEN_FUSES,
                    trophyName));
        }
    }

    /// <summary>
    /// Tweets Red Love progress from entry RED_LOVE_WORLD (index 0) of Player.AllSavedWorldData. A
    /// total of 42 stars, for example, yields "On my way to being a BIG LOVER! Got 42 stars in Red
    /// Love ...".
    /// </summary>
    public void BigLoverTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[RED_LOVE_WORLD].StarsEarned;
        // Exact equality: only 75 selects the completed text. The "3 stars in all 25 levels"
        // wording is the same 3 × 25 = 75 and would need editing if MAX_STARS changed.
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("I'm a BIG LOVER! Got 3 stars in all 25 levels of Red Love in #Coolorino @coolorino");
        }
        else
        {
            // The int is concatenated directly, with no n0 grouping, unlike the trophy tweets.
            GameTwitter.instance.PostStatus("On my way to being a BIG LOVER! Got " + starsEarned + " stars in Red Love in #Coolorino @coolorino");
        }
    }

    /// <summary>
    /// Same star flow for Yellow Mellow, reading entry YELLOW_MELLOW_WORLD (index 1).
    /// </summary>
    public void MellowFellowTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[YELLOW_MELLOW_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("I'm a MELLOW FELLOW! Got 3 stars in all 25 levels of Yellow Mellow in #Coolorino @coolorino");
        }
        else
        {
            GameTwitter.instance.PostStatus("On my way to being a MELLOW FELLOW! Got " + starsEarned + " stars in Yellow Mellow in #Coolorino @coolorino");
        }
    }

    public void GreenPeasTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[GREEN_PEAS_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("Got a GREEN WIN! Got 3 stars in all 25 levels of Green Peas in #Coolorino @coolorino");
        }
        else
        {
            GameTwitter.instance.PostStatus("On my way to getting a GREEN WIN! Got " + starsEarned + " stars in Green Peas in #Coolorino @coolorino");
        }
    }

    /// <summary>
    /// Same star flow for Ice High, entry ICE_HIGH_WORLD (index 3).
    /// </summary>
    public void ColdFlyerTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[ICE_HIGH_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("I'm a COLD FLYER! Got 3 stars in all 25 levels of Ice High in #Coolorino @coolorino");
        }
        else
        {
            GameTwitter.instance.PostStatus("On my way to being a COLD FLYER! Got " + starsEarned + " stars in Ice High in #Coolorino @coolorino");
        }
    }

    /// <summary>
    /// Same star flow for Purple Thunder, entry PURPLE_THUNDER_WORLD (index 4).
    /// </summary>
    public void ThunderWonderTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[PURPLE_THUNDER_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("I'm a THUNDER WONDER! Got 3 stars in all 25 levels of Purple Thunder in #Coolorino @coolorino");
        }
        else
        {
            GameTwitter.instance.PostStatus("On my way to being a THUNDER WONDER! Got " + starsEarned + " stars in Purple Thunder in #Coolorino @coolorino");
        }
    }

    /// <summary>
    /// Same star flow for Orange Smash, entry ORANGE_SMASH_WORLD (index 5), with "Had a" and
    /// "having" phrasing.
    /// </summary>
    public void TastyOrangeTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[ORANGE_SMASH_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("Had a TASTY ORANGE! Got 3 stars in all 25 levels of Orange Smash in #Coolorino @coolorino");
        }
        else
        {
            GameTwitter.instance.PostStatus("On my way to having a TASTY ORANGE! Got " + starsEarned + " stars in Orange Smash in #Coolorino @coolorino");
        }
    }

    /// <summary>
    /// Same star flow for Blue Hue, entry BLUE_HUE_WORLD (index 6); its progress text opens with
    /// "Almost got" instead of "On my way".
    /// </summary>
    public void HueWeeTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[BLUE_HUE_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("HUE WEE!!! Got 3 stars in all 25 levels of Blue Hue in #Coolorino @coolorino");
        }
        else
        {
            GameTwitter.instance.PostStatus("Almost got a HUE WEE!!! Got " + starsEarned + " stars in Blue Hue in #Coolorino @coolorino");
        }
    }

    /// <summary>
    /// Same star flow for Pink Jaguar, entry PINK_JAGUAR_WORLD (index 7), also with the "Almost
    /// got" progress phrasing.
    /// </summary>
    public void FelineFeelingTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[PINK_JAGUAR_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("Got a FELINE FEELING! Got 3 stars in all 25 levels of Pink Jaguar in #Coolorino @coolorino");
        }
        else
        {
            GameTwitter.instance.PostStatus("Almost got a FELINE FEELING! Got " + starsEarned + " stars in Pink Jaguar in #Coolorino @coolorino");
        }
    }

    /// <summary>
    /// Same star flow for Lavender Bender, entry LAVENDER_BENDER_WORLD (index 8).
    /// </summary>
    public void SmellyJellyTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[LAVENDER_BENDER_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("I'm a SMELLY JELLY! Got 3 stars in all 25 levels of Lavender Bender in #Coolorino @coolorino");
        }
        else
        {
            GameTwitter.instance.PostStatus("On my way to being a SMELLY JELLY! Got " + starsEarned + " stars in Lavender Bender in #Coolorino @coolorino");
        }
    }

    /// <summary>
    /// Same star flow for Turquoise Troubles, entry TURQUOISE_TROUBLES_WORLD (index 9), the last
    /// world index.
    /// </summary>
    public void ProblemSolverTwitter()
    {
        int starsEarned = Player.AllSavedWorldData[TURQUOISE_TROUBLES_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameTwitter.instance.PostStatus("I'm a PROBLEM SOLVER! Got 3 stars in all 25 levels of Turquoise Troubles in #Coolorino @coolorino");
        }
        else
        {
            GameTwitter.instance.PostStatus("On my way to being a PROBLEM SOLVER! Got " + starsEarned + " stars in Turquoise Troubles in #Coolorino @coolorino");
        }
    }


    /// <summary>
    /// Facebook counterpart of MasterMergerTwitter, with the same key, name derivation and branch.
    /// PostStatus here takes three parts: a headline with the formatted count, a description with
    /// the quoted title, and an image address. The image switches to a "half" picture for the
    /// in-progress case.
    /// </summary>
    public void MasterMergerFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[MASTER_MERGER];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            // Headline and description are formatted separately, so the count line and the trophy
            // line arrive as distinct arguments rather than one sentence.
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, BLOCKS_MERGED),
                string.Format("Just got the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/mastermerger.png"
			);
        }
        else
        {
            // The progress branch reads the AchievementState by the stripped name, exactly as the
            // tweet does.
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameFacebook.instance.PostStatus
			(
				string.Format("{0:n0} {1}!", achievementState.amount, BLOCKS_MERGED),
				string.Format("On my way to getting the \"{0}\" Trophy!", trophyName),
				"http://media.example/games/colorino/socialmedia/mastermergerhalf.png"
			);
        }
    }

    /// <summary>
    /// Facebook version of the Chain Mage post, labelled CHAIN_FUSES, with its own full and half
    /// images.
    /// </summary>
    public void ChainMageFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[CHAIN_MAGE];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameFacebook.instance.PostStatus
			(
				string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, CHAIN_FUSES),
				string.Format("Just got the \"{0}\" Trophy!", trophyName),
				"http://media.example/games/colorino/socialmedia/chainmage.png"
			);
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
			GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievementState.amount, CHAIN_FUSES),
                string.Format("On my way to getting the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/chainmagehalf.png"
			);
        }
    }

    /// <summary>
    /// Like its tweet counterpart, it shows FREEDOM as the title in both branches, while the
    /// progress lookup still uses the derived trophyName.
    /// </summary>
    public void ColdHeartedFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[COLD_HEARTED];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, BLOCKS_LIBERATED),
                string.Format("Just got the \"{0}\" Trophy!", FREEDOM),
                "http://media.example/games/colorino/socialmedia/freedom.png"
			);
        }
        else
        {
            // The state is keyed by the name from tier 0, not by the FREEDOM display title.
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
			GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievementState.amount, BLOCKS_LIBERATED),
                string.Format("On my way to getting the \"{0}\" Trophy!", FREEDOM),
                "http://media.example/games/colorino/socialmedia/freedomhalf.png"
			);
        }
    }

    /// <summary>
    /// Shows TONES as the title; the derived name is used only to find the AchievementState.
    /// </summary>
    public void BreakEnemyFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[BREAK_ENEMY];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, ENEMIES_BROKEN),
                string.Format("Just got the \"{0}\" Trophy!", TONES),
                "http://media.example/games/colorino/socialmedia/killertones.png"
			);
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievementState.amount, ENEMIES_BROKEN),
                string.Format("On my way to getting the \"{0}\" Trophy!", TONES),
                "http://media.example/games/colorino/socialmedia/killertoneshalf.png"
			);
        }
    }

    /// <summary>
    /// Facebook version of the Point Master post; the headline's n0 format groups the total, e.g.
    /// 1234567 as "1,234,567" under en-US.
    /// </summary>
    public void PointMasterFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[POINT_MASTER];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, POINTS_EARNED),
                string.Format("Just got the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/pointmaster.png"
			);
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievementState.amount, POINTS_EARNED),
                string.Format("On my way to getting the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/pointmasterhalf.png"
			);
        }
    }

    /// <summary>
    /// Facebook version of the Lord Red post, labelled RED_FUSES.
    /// </summary>
    public void LordRedFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[LORD_RED];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, RED_FUSES),
                string.Format("Just got the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/lordred.png"
			);
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievementState.amount, RED_FUSES),
                string.Format("On my way to getting the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/lordredhalf.png"
			);
        }
    }

    /// <summary>
    /// Facebook version of the Royal Purple post, labelled PURPLE_FUSES.
    /// </summary>
    public void RoyalPurpleFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[ROYAL_PURPLE];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, PURPLE_FUSES),
                string.Format("Just got the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/royalpurple.png"
			);
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievementState.amount, PURPLE_FUSES),
                string.Format("On my way to getting the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/royalpurplehalf.png"
			);
        }
    }

    /// <summary>
    /// Facebook version of the Blue Queen post, labelled BLUE_FUSES.
    /// </summary>
    public void BlueQueenFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[BLUE_QUEEN];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, BLUE_FUSES),
                string.Format("Just got the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/bluequeen.png"
			);
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievementState.amount, BLUE_FUSES),
                string.Format("On my way to getting the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/bluequeenhalf.png"
			);
        }
    }

    /// <summary>
    /// Facebook version of the Yellow Crown post, labelled YELLOW_FUSES.
    /// </summary>
    public void YellowCrownFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[YELLOW_CROWN];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, YELLOW_FUSES),
                string.Format("Just got the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/yellowcrown.png"
			);
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievementState.amount, YELLOW_FUSES),
                string.Format("On my way to getting the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/yellowcrownhalf.png"
			);
        }
    }

    /// <summary>
    /// Facebook version of the Prince Of Green post, labelled GREEN_FUSES.
    /// </summary>
    public void PrinceOfGreenFacebook()
    {
        Achievement[] achievements = AchievementManagerHelper.AllAchievementsArraysDict[PRINCE_OF_GREEN];
        string trophyName = achievements[FIRST_TIER].name.Split(new char[] { NAME_SEPARATOR })[0];
        if (achievements[LAST_TIER].Completed)
        {
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievements[LAST_TIER].amount, GREEN_FUSES),
                string.Format("Just got the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/princegreen.png"
			);
        }
        else
        {
            AchievementState achievementState = AchievementManagerHelper.GetAchievementStateByName(trophyName);
            GameFacebook.instance.PostStatus
			(
                string.Format("{0:n0} {1}!", achievementState.amount, GREEN_FUSES),
                string.Format("On my way to getting the \"{0}\" Trophy!", trophyName),
                "http://media.example/games/colorino/socialmedia/princegreenhalf.png"
			);
        }
    }

    /// <summary>
    /// Reads Red Love's stars from index 0, as BigLoverTwitter does, and picks the completed post
    /// only at exactly 75.
    /// </summary>
    public void BigLoverFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[RED_LOVE_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            // The description becomes "Got 3 stars in all 25 levels of Red Love!" from GET_3_STARS
            // and RED_LOVE. The image comes from BIG_LOVER_IMAGE_URL, while every other world
            // method writes its image address inline.
            GameFacebook.instance.PostStatus
			(
			    "I'm a BIG LOVER!",
                "Got " + GET_3_STARS + " " + RED_LOVE + "!",
                BIG_LOVER_IMAGE_URL
			);
        }
        else
        {
            // The progress description writes "Red Love" literally instead of using RED_LOVE, so
            // both need editing together if the world name changes.
            GameFacebook.instance.PostStatus
			(
                "On my way to being a BIG LOVER!",
                "Got " + starsEarned + " stars in Red Love!",
                "http://media.example/games/colorino/socialmedia/bigloverhalf.png"
			);
        }
    }

    /// <summary>
    /// Yellow Mellow Facebook post, from index 1; the completed description joins GET_3_STARS with
    /// YELLOW_MELLOW.
    /// </summary>
    public void MellowFellowFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[YELLOW_MELLOW_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameFacebook.instance.PostStatus
			(
                "I'm a MELLOW FELLOW!",
                "Got " + GET_3_STARS + " " + YELLOW_MELLOW + "!",
                "http://media.example/games/colorino/socialmedia/mellowfellow.png"
			);
        }
        else
        {
            GameFacebook.instance.PostStatus
			(
                "On my way to being a MELLOW FELLOW!",
                "Got " + starsEarned + " stars in Yellow Mellow!",
                "http://media.example/games/colorino/socialmedia/mellowfellowhalf.png"
			);
        }
    }

    /// <summary>
    /// Green Peas Facebook post, from index 2; the completed description joins GET_3_STARS with
    /// GREEN_PEAS.
    /// </summary>
    public void GreenPeasFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[GREEN_PEAS_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameFacebook.instance.PostStatus
			(
                "Got a GREEN WIN!",
                "Got " + GET_3_STARS + " " + GREEN_PEAS + "!",
                "http://media.example/games/colorino/socialmedia/greenwin.png"
			);
        }
        else
        {
            GameFacebook.instance.PostStatus
			(
                "On my way to getting a GREEN WIN!",
                "Got " + starsEarned + " stars in Green Peas!",
                "http://media.example/games/colorino/socialmedia/greenwinhalf.png"
			);
        }
    }

    /// <summary>
    /// Ice High Facebook post, from index 3; the completed description uses ICE_HIGH.
    /// </summary>
    public void ColdFlyerFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[ICE_HIGH_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameFacebook.instance.PostStatus
			(
                "I'm a COLD FLYER!",
                "Got " + GET_3_STARS + " " + ICE_HIGH + "!",
                "http://media.example/games/colorino/socialmedia/coldflyer.png"
			);
        }
        else
        {
            GameFacebook.instance.PostStatus
			(
                "On my way to being a COLD FLYER!",
                "Got " + starsEarned + " stars in Ice High!",
                "http://media.example/games/colorino/socialmedia/coldflyerhalf.png"
			);
        }
    }

    /// <summary>
    /// Purple Thunder Facebook post, from index 4; the completed description uses PURPLE_THUNDER.
    /// </summary>
    public void ThunderWonderFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[PURPLE_THUNDER_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameFacebook.instance.PostStatus
			(
                "I'm a THUNDER WONDER!",
                "Got " + GET_3_STARS + " " + PURPLE_THUNDER + "!",
                "http://media.example/games/colorino/socialmedia/thunderwonder.png"
			);
        }
        else
        {
            GameFacebook.instance.PostStatus
			(
                "On my way to being a THUNDER WONDER!",
                "Got " + starsEarned + " stars in Purple Thunder!",
                "http://media.example/games/colorino/socialmedia/thunderwonderhalf.png"
			);
        }
    }

    /// <summary>
    /// Orange Smash Facebook post, from index 5; the completed description uses ORANGE_SMASH.
    /// </summary>
    public void TastyOrangeFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[ORANGE_SMASH_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameFacebook.instance.PostStatus
			(
                "Had a TASTY ORANGE!",
                "Got " + GET_3_STARS + " " + ORANGE_SMASH + "!",
                "http://media.example/games/colorino/socialmedia/tastyorange.png"
			);
        }
        else
        {
            GameFacebook.instance.PostStatus
			(
                "On my way to having a TASTY ORANGE!",
                "Got " + starsEarned + " stars in Orange Smash!",
                "http://media.example/games/colorino/socialmedia/tastyorangehalf.png"
			);
        }
    }

    /// <summary>
    /// Blue Hue Facebook post, from index 6; the completed description uses BLUE_HUE.
    /// </summary>
    public void HueWeeFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[BLUE_HUE_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameFacebook.instance.PostStatus
			(
                "HUE WEE!!!",
                "Got " + GET_3_STARS + " " + BLUE_HUE + "!",
                "http://media.example/games/colorino/socialmedia/huewee.png"
			);
        }
        else
        {
            GameFacebook.instance.PostStatus
			(
                "Almost got a HUE WEE!!!",
                "Got " + starsEarned + " stars in Blue Hue!",
                "http://media.example/games/colorino/socialmedia/hueweehalf.png"
			);
        }
    }

    /// <summary>
    /// Pink Jaguar Facebook post, from index 7; the completed description uses PINK_JAGUAR.
    /// </summary>
    public void FelineFeelingFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[PINK_JAGUAR_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameFacebook.instance.PostStatus
			(
                "Got a FELINE FEELING!",
                "Got " + GET_3_STARS + " " + PINK_JAGUAR + "!",
                "http://media.example/games/colorino/socialmedia/felinefeeling.png"
                );
        }
        else
        {
            GameFacebook.instance.PostStatus
			(
                "Almost got a FELINE FEELING!",
                "Got " + starsEarned + " stars in Pink Jaguar!",
                "http://media.example/games/colorino/socialmedia/felinefeelinghalf.png"
			);
        }
    }

    /// <summary>
    /// Lavender Bender Facebook post, from index 8; the completed description uses LAVENDER_BENDER.
    /// </summary>
    public void SmellyJellyFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[LAVENDER_BENDER_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameFacebook.instance.PostStatus
			(
                "I'm a SMELLY JELLY!",
                "Got " + GET_3_STARS + " " + LAVENDER_BENDER + "!",
                "http://media.example/games/colorino/socialmedia/smellyjelly.png"
			);
        }
        else
        {
            GameFacebook.instance.PostStatus
			(
                "On my way to being a SMELLY JELLY!",
                "Got " + starsEarned + " stars in Lavender Bender!",
                "http://media.example/games/colorino/socialmedia/smellyjellyhalf.png"
			);
        }
    }

    /// <summary>
    /// Turquoise Troubles Facebook post, from index 9; the completed description uses
    /// TURQUOISE_TROUBLES.
    /// </summary>
    public void ProblemSolverFacebook()
    {
        int starsEarned = Player.AllSavedWorldData[TURQUOISE_TROUBLES_WORLD].StarsEarned;
        if (starsEarned == MAX_STARS)
        {
            GameFacebook.instance.PostStatus
			(
                "I'm a PROBLEM SOLVER!",
                "Got " + GET_3_STARS + " " + TURQUOISE_TROUBLES + "!",
                "http://media.example/games/colorino/socialmedia/problemsolver.png"
			);
        }
        else
        {
            GameFacebook.instance.PostStatus
			(
                "On my way to being a PROBLEM SOLVER!",
                "Got " + starsEarned + " stars in Turquoise Troubles!",
                "http://media.example/games/colorino/socialmedia/problemsolverhalf.png"
			);
        }
    }
    #endregion
	#endregion
	
    #region Private members
    /// <summary>
    /// Indices into Player.AllSavedWorldData. Each star method reads the entry at its world's
    /// index, so these values must follow that collection's order.
    /// </summary>
    const int RED_LOVE_WORLD = 0;
    const int YELLOW_MELLOW_WORLD = 1;
    const int GREEN_PEAS_WORLD = 2;
    const int ICE_HIGH_WORLD = 3;
    const int PURPLE_THUNDER_WORLD = 4;
    const int ORANGE_SMASH_WORLD = 5;
    const int BLUE_HUE_WORLD = 6;
    const int PINK_JAGUAR_WORLD = 7;
    const int LAVENDER_BENDER_WORLD = 8;
    const int TURQUOISE_TROUBLES_WORLD = 9;

    /// <summary>
    /// Total stars per world: 3 per level × 25 levels = 75, the figure that GET_3_STARS and the
    /// tweet texts spell out in words.
    /// </summary>
    const int MAX_STARS = 75;

    /// <summary>
    /// Tier indices into each achievement array. Tier 0 supplies the trophy name; tier 8, the ninth
    /// entry, decides completion and supplies the finished amount.
    /// </summary>
    const int FIRST_TIER = 0;
    const int LAST_TIER = 8;
    /// <summary>
    /// Only the text before the first occurrence of this character in a tier name is kept as the
    /// trophy name.
    /// </summary>
    const char NAME_SEPARATOR = '|';

    /// <summary>
    /// Keys into AchievementManagerHelper.AllAchievementsArraysDict; they must match that
    /// collection's keys exactly, including case and spaces.
    /// </summary>
    const string MASTER_MERGER = "Master Merger";
    const string CHAIN_MAGE = "Chain Mage";
    const string COLD_HEARTED = "Cold Hearted";
    const string BREAK_ENEMY = "Break Enemy";
    const string POINT_MASTER = "Point Master";
    const string LORD_RED = "Lord Red";
    const string ROYAL_PURPLE = "Royal Purple";
    const string BLUE_QUEEN = "Blue Queen";
    const string YELLOW_CROWN = "Yellow Crown";
    const string PRINCE_OF_GREEN = "Prince Of Green";

    /// <summary>
    /// World display names, used only in the completed Facebook descriptions; the tweets and
    /// progress texts write the names inline.
    /// </summary>
    const string RED_LOVE = "Red Love";
    const string YELLOW_MELLOW = "Yellow Mellow";
    const string GREEN_PEAS = "Green Peas";
    const string ICE_HIGH = "Ice High";
    const string PURPLE_THUNDER = "Purple Thunder";
    const string ORANGE_SMASH = "Orange Smash";
    const string BLUE_HUE = "Blue Hue";
    const string PINK_JAGUAR = "Pink Jaguar";
    const string LAVENDER_BENDER = "Lavender Bender";
    const string TURQUOISE_TROUBLES = "Turquoise Troubles";

    /// <summary>
    /// Counter labels that fill {1} after the formatted amount in every trophy message.
    /// </summary>
    const string BLOCKS_MERGED = "Blocks Merged";
    const string CHAIN_FUSES = "Chain Fuses";
    const string BLOCKS_LIBERATED = "Blocks Liberated";
    const string ENEMIES_BROKEN = "Enemies Broken";
    const string POINTS_EARNED = "Points Earned";
    const string RED_FUSES = "Red Fuses";
    const string PURPLE_FUSES = "Purple Fuses";
    const string BLUE_FUSES = "Blue Fuses";
    const string YELLOW_FUSES = "Yellow Fuses";
    const string GREEN_FUSES = "Green Fuses";

    /// <summary>
    /// Joined as "Got " + GET_3_STARS + " " + world name + "!" in each completed world post on
    /// Facebook.
    /// </summary>
    const string GET_3_STARS = "3 stars in all 25 levels of";

    /// <summary>
    /// Fixed titles that replace the derived trophy name in the Cold Hearted and Break Enemy posts,
    /// in both branches.
    /// </summary>
    const string FREEDOM = "Colorful Freedom";
    const string TONES = "Killer Tones";
    /// <summary>
    /// Image for the completed Red Love Facebook post; it is the only image address stored as a
    /// constant.
    /// </summary>
    const string BIG_LOVER_IMAGE_URL = "http://media.example/games/colorino/socialmedia/biglover.png";

    #endregion
    #endregion
}
