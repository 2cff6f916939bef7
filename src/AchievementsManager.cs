/*
 * Keeps the game's achievement list in static state and manages its lifecycle. LoadAchievements
 * rebuilds the list from a fixed set of default achievement objects, saves them and initializes
 * the incomplete ones; SaveAchievements, ResetAchievements and the lookup methods then act on that
 * shared list. MarkAchievementCompleted raises the per-game flag, and setting that flag back to
 * false clears every achievement's per-game markers. sortedAchievements uses the flag to put newly
 * completed entries first. ReportProgressToSocialGaming pushes only progress that changed this
 * game and is higher than what SocialGamingManager already has. Most members index the shared list
 * directly, so LoadAchievements must run before them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsManager : MonoBehaviour
{
	/// <summary>
	/// Shared master list; it is null until LoadAchievements runs and null again after
	/// ResetAchievements.
	/// </summary>
	public static List<BPRAchievement> achievements;
	/// <summary>
	/// Backing field for newAchievementThisGame; write it through the property so that clearing it
	/// also resets each achievement's per-game flags.
	/// </summary>
	private static bool _newAchievementThisGame = false;
    /// <summary>
    /// Builds a new list on each call, holding every non-secret achievement plus secret ones once
    /// completed; it is empty when the master list is null.
    /// </summary>
    public static List<BPRAchievement> availableAchievements
    {
        get
        {
            List<BPRAchievement> retVal = new List<BPRAchievement>();

            if(achievements != null)
            {
                for(int i = 0; i < achievements.Count; i++)
                {
                    if(achievements[i].isSecret == false || achievements[i].completed == true)
                    {
                        retVal.Add(achievements[i]);
                    }
                }
            }

            return retVal;
        }
    }
	/// <summary>
	/// Creates fresh achievement objects on every access, so each LoadAchievements call starts from
	/// new instances; the order added here becomes the master-list order and the order within each
	/// group of sortedAchievements.
	/// </summary>
	private static List<BPRAchievement> defaultAchievements
	{
		get
		{
			List<BPRAchievement> returnAchievements = new List<BPRAchievement>();
			returnAchievements.Add(new CatchPorosAchievement(10000, "as long as it takes", false));
			returnAchievements.Add(new CollectGoldAchievement(100000, "six figures", false));
			returnAchievements.Add(new CollectGoldAchievement(1000000, "a cool million", false));
			returnAchievements.Add(new PurchaseAllUpgradeAndSkinsAchievement("big spender", false));
			returnAchievements.Add(new CompleteStoryModeAsCharacterAchievement("golden golem", false, Enums.BasePlayableChampions.Blitz, 1));
			returnAchievements.Add(new CompleteStoryModeAsCharacterAchievement("still a death sentence", false, Enums.BasePlayableChampions.Thresh, 1));
			returnAchievements.Add(new CompleteStoryModeAsCharacterAchievement("from the deep", false, Enums.BasePlayableChampions.Nautilus, 1));
			returnAchievements.Add(new CatchPorosOneGameNoStunAchievement(150, "relentless", false));
			returnAchievements.Add(new BumpSamePowerupAchievement(5, "what's the crank button", false));
			returnAchievements.Add(new CatchSpecificPorosNoBarrierAchievement(Enums.PoroSpeed.Mage, 15, "magecranked", false));
			returnAchievements.Add(new CatchSpecificPorosNoFireAchievement(Enums.SpecialPoroType.Fire, 15, "fire fighter", false));
			returnAchievements.Add(new CatchSpecificPorosNoPoisonAchievement(Enums.SpecialPoroType.Poison, 15, "passed gas", false));
			returnAchievements.Add(new CatchSpecificPorosAchievement(Enums.SpecialPoroType.Armor, 15, "chill", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Singed, "chased singed cranked anyway", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Jinx, "jinx'd", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Lulu, "tastes purple", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Lissandra, "smooth as ice", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Veigar, "dark (doesn't) matter", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Gangplank, "orange peeled", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Twitch, "he was hiding", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.VelKoz, "eye wide shut", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Annie, "kids these days", false));
			returnAchievements.Add(new DefeatBossWithoutGettingHitAchievement(Enums.BossType.Katarina, "femme fatality", false));
			returnAchievements.Add(new DefeatBossWithNoUpgradesAchievement(Enums.BossType.BaronNashor, "solo'd baron", false));
			returnAchievements.Add(new DefeatBossesOneGameAchievement(2, "double kill", false));
			returnAchievements.Add(new DefeatBossesOneGameAchievement(3, "triple kill", false));
			returnAchievements.Add(new DefeatBossesOneGameAchievement(4, "quad kill", false));
			returnAchievements.Add(new DefeatBossesOneGameAchievement(5, "penta kill", false));
			returnAchievements.Add(new DefeatBossInTimeAchievement(Enums.BossType.Katarina, 30f, "shunpo this", false));
			returnAchievements.Add(new DefeatBossWithSkinAchievement(Enums.BossType.Jinx, Enums.PlayableChampions.PiltoverBlitz, "vroom vroom", false));
			returnAchievements.Add(new CatchPorosOneGameAchievement(600, "champion of the poros", false));
			returnAchievements.Add(new CatchPorosInfiniteModeAchievement(200, "infinity's edge", false));
			returnAchievements.Add(new BumpRowsAchievement(1500, "your crank will come", false));
			returnAchievements.Add(new BumpRowsNoStunAchievement(30, "overdrive", false));
			returnAchievements.Add(new BumpRowsNoStunAchievement(100, "untouchable", false));
			returnAchievements.Add(new TeleportPorosAchievement(10, "poroport", false));
			returnAchievements.Add(new SaveAngelPoroAchievement("divine intervention", false));
			returnAchievements.Add(new CollectMaxHeartsAchievement("cardio", false));
			returnAchievements.Add(new CatchMultiplePorosWithSameGrabAchievement("two for one", false));
			returnAchievements.Add(new PunchMinionsAchievement(25, "boom boom", false));
			returnAchievements.Add(new BumpSameFatPoroAchievement(3, "personal trainer", false));
			returnAchievements.Add(new CatchGhostPoroInGhostFormAchievement("ghost bustin", false));
			returnAchievements.Add(new DanceWithBraumAchievement("manly support", false));
			returnAchievements.Add(new CatchMustachePoroAchievement(25, "where's braum when you need him", false));
			returnAchievements.Add(new CatchFlungPoroInAirAchievement("trust exercise", false));
			returnAchievements.Add(new CatchGlitteringPorosAchievement(25, "snax em and snag em", false));
			returnAchievements.Add(new CatchPorosNoMissAchievement(25, Enums.BackgroundAreas.Shurima, "sniper", false));
			returnAchievements.Add(new CollectAllPirateGoldAchievement("thar be treasure", false));
			returnAchievements.Add(new FillScreenWithGhostsAchievement(5, "a ghastly sight", false));
			returnAchievements.Add(new PunchMultipleMinionsAtOnceAchievement("staggering", false));
			return returnAchievements;
		}
	}
    public static bool newAchievementThisGame
    {
        get
        {
            return _newAchievementThisGame;
        }

        set
        {
            _newAchievementThisGame = value;
            // Setting false clears newlyComplete and updatedThisGame on every achievement and
            // needs the master list loaded; setting true leaves those flags as they are.
            if(_newAchievementThisGame == false)
            {
                for(int i = 0; i < achievements.Count; i++)
                {
                    achievements[i].newlyComplete = false;
                    achievements[i].updatedThisGame = false;
                }
            }
        }
    }
	/// <summary>
	/// While the flag is set, returns a new list with newly completed entries first and each group
	/// kept in master-list order: [A, B(new), C] gives [B, A, C].
	/// </summary>
	public static List<BPRAchievement> sortedAchievements
	{
		get
		{
			List<BPRAchievement> returnAchievements = new List<BPRAchievement>();
			if(newAchievementThisGame)
			{
				for(int q = 0; q < 2; q++)
				{
					for(int w = 0; w < achievements.Count; w++)
					{
						if (achievements[w].newlyComplete == (q == 0))
						{
							returnAchievements.Add(achievements[w]);
						}
					}
				}
				
				return returnAchievements;
			}
			// Otherwise returns the master list itself, not a copy, so any change a caller makes
			// alters the shared list.
			return achievements;
		}
	}
	/// <summary>
	/// Replaces the master list with the result of BPRAchievement.populateAchievement for each
	/// default, saves them all, then calls initialize only on achievements that are not completed.
	/// </summary>
	public static void LoadAchievements(bool reinitialize = true)
	{
		achievements = new List<BPRAchievement>();
		List<BPRAchievement> defaults = defaultAchievements;
		for(int i = 0; i < defaults.Count; i++)
		{
			BPRAchievement def = defaults[i];
			achievements.Add(BPRAchievement.populateAchievement(def));
		}
		// Saving comes first, so every initialize call happens after each saveSelf and the
		// SaveDataManager write.
		SaveAchievements();
		for(int i = 0; i < achievements.Count; i++)
		{
			if(achievements[i].completed == false)
			{
				achievements[i].initialize();
			}
		}
	}
	/// <summary>
	/// Has each achievement write itself, then commits once through SaveDataManager.
	/// </summary>
	public static void SaveAchievements()
	{
		for(int i = 0; i < achievements.Count; i++)
		{
			achievements[i].saveSelf();
		}
		SaveDataManager.instance.Save();
	}
	/// <summary>
	/// After cleanup the list is null, so methods that index it throw until LoadAchievements runs
	/// again, while availableAchievements returns an empty list.
	/// </summary>
	public static void ResetAchievements()
	{
		for(int i = 0; i < achievements.Count; i++)
		{
			achievements[i].cleanup();
		}
		achievements = null;
	}

	/// <summary>
	/// In game, this marks the achievement newlyComplete, adds a notification, saves it, checks the
	/// RustyBlitz champion notification and reports 100 percent to social gaming; out of game, it
	/// only sets completed, with no notification or save.
	/// </summary>
	public static void MarkAchievementCompleted(BPRAchievement l_achievement, bool inGame = true)
	{
		l_achievement.newlyComplete = inGame;
		// With updatedThisGame false, ReportProgressToSocialGaming skips this entry unless
		// something marks it updated again.
		l_achievement.updatedThisGame = false;
		// Goes through the property setter; setting true resets no flags.
		newAchievementThisGame = true;
		if(inGame)
		{
			NotificationsManager.instance.AddNewNotification(l_achievement.iconName(true), l_achievement.title, Enums.NotificationType.Achievement);
			l_achievement.saveSelf();
			ChampionManager.instance.CheckForNotification(Enums.PlayableChampions.RustyBlitz);
            SocialGamingManager.instance.ReportAchievementProgress(l_achievement.socialGamingID, 100.0f, true);
		}
		else
		{
			l_achievement.completed = true;
		}
	}

	/// <summary>
	/// Linear search by socialGamingID that returns the first match, or null when nothing matches.
	/// </summary>
	public static BPRAchievement AchievementForID(string ID)
	{
		for(int i = 0; i < achievements.Count; i++)
		{
            if(achievements[i].socialGamingID == ID)
			{
				return achievements[i];
			}
		}
		return null;
	}

    /// <summary>
    /// For each achievement updated this game, sends getProgress only when it exceeds the value
    /// SocialGamingManager returns for that ID: a local 40 against a remote 25 is sent, but 25
    /// against 40 is not.
    /// </summary>
    public static void ReportProgressToSocialGaming()
    {
        for(int i = 0; i < achievements.Count; i++)
        {
            if(achievements[i].updatedThisGame && SocialGamingManager.instance.GetAchievementProgress(achievements[i].socialGamingID) < achievements[i].getProgress())
            {
                SocialGamingManager.instance.ReportAchievementProgress(achievements[i].socialGamingID, achievements[i].getProgress(), false);
            }
            // Cleared for every entry whether or not it was reported, so the next game starts with
            // no pending updates.
            achievements[i].updatedThisGame = false;
        }
        // After reporting, asks SocialGamingManager to reload its achievements, passing false.
        SocialGamingManager.instance.LoadAchievements(false);
    }
}
