/*
 * Completes once the player's lifetime gold in CurrencyManager reaches num, checking on every
 * GoldCollectedEvent. Progress is read directly from that lifetime total, so the achievement keeps
 * no counter of its own. Only the target is saved, under "Achievement" plus the raw title plus
 * "Num".
 */
using System;

public class CollectGoldAchievement : BPRAchievement
{
	public CollectGoldAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CollectGold, title, l_isSecret)
	{
		this.num = l_num;
	}

	public override string title
	{
		get
		{
			return Localization.Get("collectgold achievement, multiple, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return string.Format(Localization.Get("collectgold achievement, multiple, description"), NumberFormatTool.FormattedNumber(this.num));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "GoldCollectedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed)
		{
			// For example, lifetime gold of 9,500 against a target of 10,000 does not complete the
			// achievement and sets updatedThisGame instead.
			if (CurrencyManager.instance.lifetimeGold >= this.num)
			{
				this._completed = true;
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
		EventManager.instance.DetachListener(this, "GoldCollectedEvent", new DelegateEventHandler(this.onTick));
	}

	public override float getProgress()
	{
		if (!this.completed && this.num > 1)
		{
			// For example, 2,500 lifetime gold against a target of 10,000 gives 100 × 2,500 /
			// 10,000 = 25.
			return 100f * ((float)CurrencyManager.instance.lifetimeGold / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			int lifetimeGold = CurrencyManager.instance.lifetimeGold;
			// A negative total is displayed as 0.
			int a = (lifetimeGold < 0) ? 0 : lifetimeGold;
			return string.Format(Localization.Get("collectgold achievement, multiple, progress"), NumberFormatTool.FormattedNumber(a), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		// The constructor's target is the default when no saved value exists.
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
		SaveDataManager.instance.DeleteKey("Achievement" + this._title + "Num");
	}

	private int num;
}
