/*
 * Keeps no counter of its own: each PoroCaughtEvent compares StatisticsManager's lifetime total
 * with num, and progress reads that same total. Only num is saved, under "Achievement" plus the
 * title plus "Num".
 */
using System;

/// <summary>
/// Completes once the lifetime total of caught poros, summed by StatisticsManager over every
/// poro type, reaches num.
/// </summary>
public class CatchPorosAchievement : BPRAchievement
{
	public CatchPorosAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchPoros, title, l_isSecret)
	{
		this.num = l_num;
	}

	public override string title
	{
		get
		{
			return Localization.Get("catchporos achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
		}
		protected set
		{
			this._title = value;
		}
	}

	public override string text
	{
		get
		{
			return string.Format(Localization.Get("catchporos achievement, description"), NumberFormatTool.FormattedNumber(this.num));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed)
		{
			// Checked only when a catch is reported, so a total already at num completes on the
			// next catch.
			if (StatisticsManager.numPorosCaught >= this.num)
			{
				this._completed = true;
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				// Marks that progress moved in this game without completing.
				this.updatedThisGame = true;
			}
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
	}

	public override float getProgress()
	{
		if (!this.completed && this.num > 1)
		{
			// E.g. 250 caught toward num 1000 gives 25; a num of 1 or less falls back to the base.
			return 100f * ((float)StatisticsManager.numPorosCaught / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			return string.Format(Localization.Get("catchporos achievement, progress"), NumberFormatTool.FormattedNumber(StatisticsManager.numPorosCaught), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		// The saved goal replaces the constructor value; with no saved key the constructor value
		// stays.
		this.num = SaveDataManager.instance.GetInt("Achievement" + this._title + "Num", this.num, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		SaveDataManager.instance.SetInt("Achievement" + this._title + "Num", this.num, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		// Deleting removes only the goal; the lifetime total belongs to StatisticsManager and is
		// untouched here.
		SaveDataManager.instance.DeleteKey("Achievement" + this._title + "Num");
	}

	/// <summary>
	/// Lifetime catches required.
	/// </summary>
	private int num;
}
