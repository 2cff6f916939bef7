/*
 * Counts catches of one special poro type since the player last hit fire, reading PoroManager's
 * counters instead of the saved statistics. onFire stores the current counter in startIndex, and
 * onTick completes the achievement once the counter minus startIndex reaches num. Type, target and
 * baseline are saved under keys built from the raw title, and resetSelf sets the baseline back to
 * 0.
 */
using System;

public class CatchSpecificPorosNoFireAchievement : BPRAchievement
{
	public CatchSpecificPorosNoFireAchievement(Enums.SpecialPoroType l_incrementType, int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchSpecificPorosNoFire, title, l_isSecret)
	{
		this.incrementType = l_incrementType;
		this.num = l_num;
		this.startIndex = 0;
	}

	public override string title
	{
		get
		{
			return Localization.Get("firewithoutstun achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			// Only the Fire type uses the localized description. Other types get an English
			// sentence with the lowercased enum name.
			if (this.incrementType == Enums.SpecialPoroType.Fire)
			{
				return string.Format(Localization.Get("firewithoutstun achievement, description"), NumberFormatTool.FormattedNumber(this.num));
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
			return this.incrementType.ToString().ToLower();
		}
	}

	private int statValue
	{
		get
		{
			// This reads PoroManager's per-type catch counters directly. It returns 0 when no
			// PoroManager instance exists or the type has no case.
			if (PoroManager.instance != null)
			{
				switch (this.incrementType)
				{
				case Enums.SpecialPoroType.White:
					return PoroManager.instance.whitePorosCaught;
				case Enums.SpecialPoroType.Tan:
					return PoroManager.instance.tanPorosCaught;
				case Enums.SpecialPoroType.Brown:
					return PoroManager.instance.brownPorosCaught;
				case Enums.SpecialPoroType.WhiteGraffiti:
					return PoroManager.instance.whiteGraffitiPorosCaught;
				case Enums.SpecialPoroType.TanGraffiti:
					return PoroManager.instance.tanGraffitiPorosCaught;
				case Enums.SpecialPoroType.BrownGraffiti:
					return PoroManager.instance.brownGraffitiPorosCaught;
				case Enums.SpecialPoroType.Armor:
					return PoroManager.instance.armoredPorosCaught;
				case Enums.SpecialPoroType.Mage:
					return PoroManager.instance.magePorosCaught;
				case Enums.SpecialPoroType.Fire:
					return PoroManager.instance.firePorosCaught;
				case Enums.SpecialPoroType.Ghost:
					return PoroManager.instance.ghostPorosCaught;
				case Enums.SpecialPoroType.Fat:
					return PoroManager.instance.fatPorosCaught;
				case Enums.SpecialPoroType.Poison:
					return PoroManager.instance.poisonPorosCaught;
				case Enums.SpecialPoroType.Pirate:
					return PoroManager.instance.piratePorosCaught;
				case Enums.SpecialPoroType.Trap:
					return PoroManager.instance.trapPorosCaught;
				case Enums.SpecialPoroType.WarMage:
					return PoroManager.instance.warMagePorosCaught;
				}
			}
			return 0;
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
			EventManager.instance.AddListener(this, "PlayerHitFireEvent", new DelegateEventHandler(this.onFire));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		// For example, a counter of 45 with startIndex 40 and num 5 gives 45 − 40 = 5, which
		// completes the achievement.
		if (!this.completed && this.statValue - this.startIndex >= this.num)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	private bool onFire(IEvent e)
	{
		// Taking the counter at the moment of the fire hit makes later catches count from zero.
		this.startIndex = this.statValue;
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
		EventManager.instance.DetachListener(this, "PlayerHitFireEvent", new DelegateEventHandler(this.onFire));
	}

	public override float getProgress()
	{
		if (!this.completed && this.num > 1)
		{
			// This depends on statValue, so it reads 0 minus startIndex while PoroManager is
			// absent. The result is not clamped here.
			return 100f * ((float)(this.statValue - this.startIndex) / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			int num = this.statValue - this.startIndex;
			// A negative difference is displayed as 0.
			num = ((num < 0) ? 0 : num);
			return string.Format(Localization.Get("firewithoutstun achievement, progress"), NumberFormatTool.FormattedNumber(num), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string key = "Achievement" + this._title;
		this.incrementType = SaveDataManager.instance.GetEnumType<Enums.SpecialPoroType>(key + "IncrementType", this.incrementType, false);
		this.num = SaveDataManager.instance.GetInt(key + "Num", this.num, false);
		// The loaded startIndex is compared against PoroManager's counters from then on, so both
		// must be on the same scale for the difference to make sense.
		this.startIndex = SaveDataManager.instance.GetInt(key + "StartIndex", this.startIndex, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.SetEnumType<Enums.SpecialPoroType>(key + "IncrementType", this.incrementType, false, false);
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
		// Resetting the baseline to 0 makes the whole counter value count as progress.
		this.startIndex = 0;
	}

	private Enums.SpecialPoroType incrementType;

	private int num;

	private int startIndex;
}
