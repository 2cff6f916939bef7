/*
 * Tracks the lifetime count of caught poros of one special type and completes the achievement once
 * that count reaches a target. Assigning the type through its property also picks the statistics
 * key, so the type must be set in the constructor or on load before any check reads the statistic.
 * On each PoroCaughtEvent the statistic is compared with num. On success the achievement is marked
 * complete, stops listening, and reports itself to AchievementsManager. Type and target are saved
 * under keys built from "Achievement" plus the raw title.
 */
using System;

public class CatchSpecificPorosAchievement : BPRAchievement
{
	public CatchSpecificPorosAchievement(Enums.SpecialPoroType l_incrementType, int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchSpecificPoros, title, l_isSecret)
	{
		this.incrementType = l_incrementType;
		this.num = l_num;
	}

	public override string title
	{
		get
		{
			// The localization key comes from the raw title, lowercased and with "!" removed. For
			// example, "Poro Saver!" is looked up as "saveiceporos achievement, title - poro
			// saver".
			return Localization.Get("saveiceporos achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			// Only Armor uses the localized description, with num inserted in its formatted form.
			// Every other type builds an English sentence from the lowercased type name.
			if (this.incrementType == Enums.SpecialPoroType.Armor)
			{
				return string.Format(Localization.Get("saveiceporos achievement, description"), NumberFormatTool.FormattedNumber(this.num));
			}
			return string.Concat(new string[]
			{
				"Save ",
				NumberFormatTool.FormattedNumber(this.num),
				" ",
				this.name,
				" poros without getting stunned by fire."
			});
		}
	}

	private string name
	{
		get
		{
			// This is the enum member name lowercased, so WhiteGraffiti becomes "whitegraffiti".
			return this.incrementType.ToString().ToLower();
		}
	}

	private Enums.SpecialPoroType incrementType
	{
		get
		{
			return this._incrementType;
		}
		set
		{
			// Setting the type also selects which StatisticsManager counter it reads. A type with
			// no case here leaves statKey at its previous value.
			this._incrementType = value;
			switch (this._incrementType)
			{
			case Enums.SpecialPoroType.White:
				this.statKey = StatisticsManager.numWhitePorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Tan:
				this.statKey = StatisticsManager.numTanPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Brown:
				this.statKey = StatisticsManager.numBrownPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.WhiteGraffiti:
				this.statKey = StatisticsManager.numWhiteGraffitiPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.TanGraffiti:
				this.statKey = StatisticsManager.numTanGraffitiPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.BrownGraffiti:
				this.statKey = StatisticsManager.numBrownGraffitiPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Armor:
				this.statKey = StatisticsManager.numArmoredPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Mage:
				this.statKey = StatisticsManager.numMagePorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Fire:
				this.statKey = StatisticsManager.numFirePorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Poison:
				this.statKey = StatisticsManager.numPoisonPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Ghost:
				this.statKey = StatisticsManager.numGhostPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Pirate:
				this.statKey = StatisticsManager.numPiratePorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Trap:
				this.statKey = StatisticsManager.numTrapPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.Fat:
				this.statKey = StatisticsManager.numFatPorosCaughtKey;
				break;
			case Enums.SpecialPoroType.WarMage:
				this.statKey = StatisticsManager.numWarMagePorosCaughtKey;
				break;
			}
		}
	}

	public override void initialize()
	{
		// This guard keeps repeated initialize calls from registering the handler twice.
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
			// The statistic is lifetime-wide, so catches from earlier games count toward the
			// target. Below the target, updatedThisGame is set instead.
			if (StatisticsManager.GetStatistic(this.statKey) >= this.num)
			{
				this._completed = true;
				// Detaching here means later catches no longer run this check once the achievement
				// is complete.
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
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
		// The value is a percentage of num. For example, 30 caught against a target of 50 gives
		// 100 × 30 / 50 = 60. A target of 1 or less uses the base progress.
		if (!this.completed && this.num > 1)
		{
			return 100f * ((float)StatisticsManager.GetStatistic(this.statKey) / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			int num = StatisticsManager.GetStatistic(this.statKey);
			// A negative statistic is shown as 0. getProgress does not clamp.
			num = ((num < 0) ? 0 : num);
			return string.Format(Localization.Get("saveiceporos achievement, progress"), NumberFormatTool.FormattedNumber(num), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		// Keys use the raw _title rather than the localized title, so changing a title changes
		// where its data is stored.
		string key = "Achievement" + this._title;
		// Assigning through the property refreshes statKey for the loaded type. The current type
		// and target serve as defaults when nothing is saved.
		this.incrementType = SaveDataManager.instance.GetEnumType<Enums.SpecialPoroType>(key + "IncrementType", this.incrementType, false);
		this.num = SaveDataManager.instance.GetInt(key + "Num", this.num, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.SetEnumType<Enums.SpecialPoroType>(key + "IncrementType", this.incrementType, false, false);
		SaveDataManager.instance.SetInt(key + "Num", this.num, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.DeleteKey(key + "IncrementType");
		SaveDataManager.instance.DeleteKey(key + "Num");
	}

	private Enums.SpecialPoroType _incrementType;

	public int num;

	private string statKey;
}
