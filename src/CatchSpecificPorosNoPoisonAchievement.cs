/*
 * Counts catches of one special poro type since the player was last hit by poison, using
 * PoroManager's live counters. A PlayerHitPoisonEvent stores the current counter in startIndex.
 * Each PoroCaughtEvent completes the achievement when the counter has risen num past that
 * baseline. Type, target and baseline are kept under title-derived save keys, and resetSelf clears
 * the baseline to 0.
 */
using System;

public class CatchSpecificPorosNoPoisonAchievement : BPRAchievement
{
	public CatchSpecificPorosNoPoisonAchievement(Enums.SpecialPoroType l_incrementType, int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchSpecificPorosNoPoison, title, l_isSecret)
	{
		this.incrementType = l_incrementType;
		this.num = l_num;
		this.startIndex = 0;
	}

	public override string title
	{
		get
		{
			return Localization.Get("poisonwithoutslow achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			// Poison uses the localized description. Any other type produces an English sentence
			// naming the lowercased type.
			if (this.incrementType == Enums.SpecialPoroType.Poison)
			{
				return string.Format(Localization.Get("poisonwithoutslow achievement, description"), NumberFormatTool.FormattedNumber(this.num));
			}
			return string.Concat(new string[]
			{
				"Save ",
				NumberFormatTool.FormattedNumber(this.num),
				" ",
				this.name,
				" poros without getting slowed by poison."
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
			// This returns the matching PoroManager catch counter, or 0 when there is no
			// PoroManager instance or the type is unlisted.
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
			EventManager.instance.AddListener(this, "PlayerHitPoisonEvent", new DelegateEventHandler(this.onPoison));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		// For example, a counter of 18 after a poison hit at 10, with num 8, gives 18 − 10 = 8 and
		// completes the achievement.
		if (!this.completed && this.statValue - this.startIndex >= this.num)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	private bool onPoison(IEvent e)
	{
		// The baseline jumps to the current counter, so the streak restarts at zero.
		this.startIndex = this.statValue;
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
		EventManager.instance.DetachListener(this, "PlayerHitPoisonEvent", new DelegateEventHandler(this.onPoison));
	}

	public override float getProgress()
	{
		if (!this.completed && this.num > 1)
		{
			// For example, a counter of 14 with startIndex 10 and num 8 gives 100 × 4 / 8 = 50. A
			// target of 1 or less defers to the base.
			return 100f * ((float)(this.statValue - this.startIndex) / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			int num = this.statValue - this.startIndex;
			// A negative difference is shown as 0 rather than as a negative count.
			num = ((num < 0) ? 0 : num);
			return string.Format(Localization.Get("poisonwithoutslow achievement, progress"), NumberFormatTool.FormattedNumber(num), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string key = "Achievement" + this._title;
		this.incrementType = SaveDataManager.instance.GetEnumType<Enums.SpecialPoroType>(key + "IncrementType", this.incrementType, false);
		this.num = SaveDataManager.instance.GetInt(key + "Num", this.num, false);
		// The current fields act as defaults, so a missing key keeps the constructor's values.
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
		// A reset counts progress from a counter value of 0 again.
		this.startIndex = 0;
	}

	private Enums.SpecialPoroType incrementType;

	private int num;

	private int startIndex;
}
