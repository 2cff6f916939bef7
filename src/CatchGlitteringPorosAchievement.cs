/*
 * Counts glittering catches from PoroCaughtEvent in count and completes when count reaches num.
 * Both numbers are saved under keys built from the title, so progress carries across games.
 * Progress and its text come from the same two numbers, and resetSelf zeroes count while keeping
 * the goal.
 */
using System;

/// <summary>
/// Completes once num glittering (snaxed) poros have been caught, counted over every game and
/// saved with the achievement.
/// </summary>
public class CatchGlitteringPorosAchievement : BPRAchievement
{
	public CatchGlitteringPorosAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchGlitteringPoros, title, l_isSecret)
	{
		this.num = l_num;
		this.count = 0;
	}

	public override string title
	{
		get
		{
			return Localization.Get("catchglitteringporos achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return string.Format(Localization.Get("catchglitteringporos achievement, description"), NumberFormatTool.FormattedNumber(this.num));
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
		// Catches of ordinary poros are ignored; the cast holds because initialize registers this
		// handler only for PoroCaughtEvent.
		if (!this.completed && ((PoroCaughtEvent)e).wasGlittering)
		{
			this.count++;
			if (this.count >= this.num)
			{
				this._completed = true;
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				// Only unfinished progress flags the game; reaching num reports completion
				// instead.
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
		// With num of 1 or less the base progress is used; e.g. count 3 of num 10 gives 30.
		if (!this.completed && this.num > 1)
		{
			return 100f * ((float)this.count / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			return string.Format(Localization.Get("catchglitteringporos achievement, progress"), NumberFormatTool.FormattedNumber(this.count), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string key = "Achievement" + this._title;
		// A saved goal overrides the constructor's; when a key is missing, the current value is
		// kept as the default.
		this.num = SaveDataManager.instance.GetInt(key + "Num", this.num, false);
		this.count = SaveDataManager.instance.GetInt(key + "Count", this.count, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.SetInt(key + "Num", this.num, false, false);
		SaveDataManager.instance.SetInt(key + "Count", this.count, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.DeleteKey(key + "Num");
		SaveDataManager.instance.DeleteKey(key + "Count");
	}

	public override void resetSelf()
	{
		base.resetSelf();
		// Only the count is cleared; num stays as loaded or constructed.
		this.count = 0;
	}

	/// <summary>
	/// Glittering catches needed, shown in text and progress.
	/// </summary>
	private int num;

	/// <summary>
	/// Glittering catches so far.
	/// </summary>
	private int count;
}
