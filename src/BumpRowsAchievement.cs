/*
 * Completes once the bumped-row statistic reaches the threshold num, checking on each
 * PoroBumpedEvent after initialize attaches its handler. Progress and its display text are
 * computed live from StatisticsManager.numRowsBumped until completion, and num is saved, loaded
 * and deleted alongside the base fields under an extra Num key.
 */
using System;
using UnityEngine;
public class BumpRowsAchievement : BPRAchievement
{
	public int num; // occurences of bump in a single game


	public BumpRowsAchievement(int l_num, string title, bool l_isSecret):base(Enums.AchievementType.BumpRows, title, l_isSecret)
	{
        num = l_num;
	}

    #region Setters/getters (and getter-setters) 
    public override string title
    {
        // The localization key comes from the lowercased raw title with exclamation marks removed,
        // so "Bump It!" looks up the key ending in "title - bump it".
        get { return Localization.Get("bumpporos achievement, multiple, title - " + _title.ToLower().Replace("!", string.Empty)); }
        protected set { _title = value; }
    }

    public override string text
    {
        get { return string.Format(Localization.Get("bumpporos achievement, multiple, description"), NumberFormatTool.FormattedNumber(num)); }
    }
    #endregion
	
	#region Cleanup and removing event listeners
	//so that it can be initialized later (instead of in the constructor)
	public override void initialize()
	{
		// The guard stops repeated calls from registering the handler twice.
		if (!initialized)
		{
			EventManager.instance.AddListener(this, "PoroBumpedEvent", onTick);
			initialized = true;
		}
	}

	//listens for every PoroBumpedEvent and completes once enough rows have been bumped
	bool onTick(IEvent e)
	{
		if (!completed)
		{
			if (StatisticsManager.numRowsBumped >= num)
			{
				// Sets the field directly, then detaches so later events no longer reach this
				// achievement, and only then reports completion to the manager.
				_completed = true;
				
				removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				updatedThisGame = true;
			}
		}
		
		return true;
	}

	
	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroBumpedEvent", onTick);
	}
	
	//each sub class implements the internals
	public override float getProgress()
	{
		if (!completed)
		{
			// Example: num 20 with 5 rows bumped gives 25. The value is not clamped, so a count
			// above num before the next event arrives reads above 100.
			return 100.0f*((float)StatisticsManager.numRowsBumped/(float)num);
		}
		else
		{
			return base.getProgress();
		}
	}
	
	public override string getProgressString()
	{
		if (!completed)
		{
			int currPopUps = StatisticsManager.numRowsBumped;
			// A negative count is shown as 0.
			currPopUps = (currPopUps>=0)?currPopUps:0;
			return string.Format(Localization.Get("bumpporos achievement, multiple, progress"), NumberFormatTool.FormattedNumber(currPopUps), NumberFormatTool.FormattedNumber(num));
		}
		else
		{
			return base.getProgressString();
		}
	}
	#endregion
	
	#region Save/load

	protected override void loadAchievement()
	{
        base.loadAchievement();

		string baseString = "Achievement" + _title;
		
		// A saved threshold, when present, replaces the one passed to the constructor.
		num = SaveDataManager.instance.GetInt(baseString + "Num", num, false);
	}
	
	public override void saveSelf()
	{
		base.saveSelf();
		
		string baseString = "Achievement" + _title;

		SaveDataManager.instance.SetInt(baseString + "Num", num, false, false);
	}

	public override void deleteSelf()
	{
        base.deleteSelf();

        string baseString = "Achievement" + _title;

        SaveDataManager.instance.DeleteKey(baseString + "Num");
	}
	#endregion
}
