/*
 * Counts catches of one poro speed category since the player last punched a magic barrier.
 * startIndex holds the statistic value recorded at the last PlayerPunchedBarrierEvent. Each
 * PoroCaughtEvent completes the achievement once the statistic minus startIndex reaches num.
 * Setting incrementType chooses which statistic is read. Type, target and baseline are saved under
 * title-based keys, and resetSelf sets the baseline back to 0.
 */
using System;

public class CatchSpecificPorosNoBarrierAchievement : BPRAchievement
{
	public CatchSpecificPorosNoBarrierAchievement(Enums.PoroSpeed l_incrementType, int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchSpecificPorosNoBarrier, title, l_isSecret)
	{
		this.incrementType = l_incrementType;
		this.num = l_num;
		this.startIndex = 0;
	}

	public override string title
	{
		get
		{
			// After lowercasing and removing "!", "okay," is replaced with "ok". For example,
			// "Okay, Mage!" becomes "okay, mage" and then "ok mage" in the lookup key.
			return Localization.Get("magewithoutpunching achievement, title - " + this._title.ToLower().Replace("!", string.Empty).Replace("okay,", "ok"));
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
			// This compares the display word rather than the enum, so only Mage, which maps to
			// "mage", gets the localized description.
			if (this.name == "mage")
			{
				return string.Format(Localization.Get("magewithoutpunching achievement, description"), NumberFormatTool.FormattedNumber(this.num));
			}
			return string.Concat(new string[]
			{
				"Save ",
				NumberFormatTool.FormattedNumber(this.num),
				" ",
				this.name,
				" poros without punching a magic barrier."
			});
		}
	}

	private string name
	{
		get
		{
			// Each speed category maps to an English word for the description. Values not listed
			// give an empty string.
			switch (this.incrementType)
			{
			case Enums.PoroSpeed.Fast:
				return "white";
			case Enums.PoroSpeed.Medium:
				return "tan";
			case Enums.PoroSpeed.Slow:
				return "brown";
			case Enums.PoroSpeed.Static:
				return "vomit-covered";
			case Enums.PoroSpeed.Armor:
				return "armored";
			case Enums.PoroSpeed.Mage:
				return "mage";
			case Enums.PoroSpeed.Fire:
				return "fire";
			default:
				return string.Empty;
			}
		}
	}

	private Enums.PoroSpeed incrementType
	{
		get
		{
			return this._incrementType;
		}
		set
		{
			this._incrementType = value;
			// Speed categories map onto catch statistics: Static reads the sleeping-poro counter,
			// while Armor, Mage and Fire read their own counters. An unlisted value leaves statKey
			// unchanged.
			switch (this._incrementType)
			{
			case Enums.PoroSpeed.Fast:
				this.statKey = StatisticsManager.numWhitePorosCaughtKey;
				break;
			case Enums.PoroSpeed.Medium:
				this.statKey = StatisticsManager.numTanPorosCaughtKey;
				break;
			case Enums.PoroSpeed.Slow:
				this.statKey = StatisticsManager.numBrownPorosCaughtKey;
				break;
			case Enums.PoroSpeed.Static:
				this.statKey = StatisticsManager.numSleepingPorosCaughtKey;
				break;
			case Enums.PoroSpeed.Armor:
				this.statKey = StatisticsManager.numArmoredPorosCaughtKey;
				break;
			case Enums.PoroSpeed.Mage:
				this.statKey = StatisticsManager.numMagePorosCaughtKey;
				break;
			case Enums.PoroSpeed.Fire:
				this.statKey = StatisticsManager.numFirePorosCaughtKey;
				break;
			}
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
			// The barrier listener resets the streak, and the catch listener tests it. Both are
			// removed together on completion.
			EventManager.instance.AddListener(this, "PlayerPunchedBarrierEvent", new DelegateEventHandler(this.onBarrier));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		// Only catches since the last barrier punch count. For example, with the statistic at 120,
		// startIndex at 100 and num at 20, 120 − 100 = 20, which meets the target.
		if (!this.completed && StatisticsManager.GetStatistic(this.statKey) - this.startIndex >= this.num)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	private bool onBarrier(IEvent e)
	{
		// Moving the baseline to the current count restarts progress at zero without changing the
		// lifetime statistic.
		this.startIndex = StatisticsManager.GetStatistic(this.statKey);
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
		EventManager.instance.DetachListener(this, "PlayerPunchedBarrierEvent", new DelegateEventHandler(this.onBarrier));
	}

	public override float getProgress()
	{
		if (!this.completed && this.num > 1)
		{
			// For example, a statistic of 110, startIndex of 100 and num of 20 gives 100 × 10 / 20
			// = 50. This value is not clamped, unlike the progress string.
			return 100f * ((float)(StatisticsManager.GetStatistic(this.statKey) - this.startIndex) / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			int num = StatisticsManager.GetStatistic(this.statKey) - this.startIndex;
			// A negative difference is shown as 0.
			num = ((num < 0) ? 0 : num);
			return string.Format(Localization.Get("magewithoutpunching achievement, progress"), NumberFormatTool.FormattedNumber(num), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string key = "Achievement" + this._title;
		this.incrementType = SaveDataManager.instance.GetEnumType<Enums.PoroSpeed>(key + "IncrementType", this.incrementType, false);
		this.num = SaveDataManager.instance.GetInt(key + "Num", this.num, false);
		// startIndex is saved, so an unbroken streak carries across sessions.
		this.startIndex = SaveDataManager.instance.GetInt(key + "StartIndex", this.startIndex, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.SetEnumType<Enums.PoroSpeed>(key + "IncrementType", this.incrementType, false, false);
		SaveDataManager.instance.SetInt(key + "Num", this.num, false, false);
		SaveDataManager.instance.SetInt(key + "StartIndex", this.startIndex, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.DeleteKey(key + "IncrementType");
		SaveDataManager.instance.DeleteKey(key + "Num");
		SaveDataManager.instance.DeleteKey(key + "StartIndex");
	}

	public override void resetSelf()
	{
		base.resetSelf();
		// With the baseline at 0, progress is measured against the full lifetime statistic again.
		this.startIndex = 0;
	}

	private Enums.PoroSpeed _incrementType;

	private int num;

	private int startIndex;

	private string statKey;
}
