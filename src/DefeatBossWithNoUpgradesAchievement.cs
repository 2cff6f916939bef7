/*
 * Completes the first time a fight against its boss ends while UpgradeManager reports both slots
 * empty. The check runs once per fight end and reads the slots when EventManager delivers the
 * event, one update after it was queued. Only the boss is saved, under "Achievement" plus the raw
 * title plus "Boss".
 */
using System;

/// <summary>
/// Completes when boss is defeated while neither upgrade slot holds an upgrade.
/// </summary>
public class DefeatBossWithNoUpgradesAchievement : BPRAchievement
{
	public DefeatBossWithNoUpgradesAchievement(Enums.BossType l_boss, string title, bool l_isSecret) : base(Enums.AchievementType.DefeatBossWithNoUpgrades, title, l_isSecret)
	{
		this.boss = l_boss;
	}

	public override string title
	{
		get
		{
			return Localization.Get("defeatbosswithnoupgrades achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			// The boss name key is the lower-case enum name joined to "titlecard name" with no
			// space, for example "singedtitlecard name".
			return string.Format(Localization.Get("defeatbosswithnoupgrades achievement, description"), Localization.Get(this.boss.ToString().ToLower() + "titlecard name"));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "BossFightEndedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed && ((BossFightEndedEvent)e).boss == this.boss && UpgradeManager.instance.upgradeOne == Enums.UpgradeNames.None && UpgradeManager.instance.upgradeTwo == Enums.UpgradeNames.None)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		// A fresh delegate detaches the one added in initialize, since delegates for the same
		// method and object compare equal. Detaching inside onTick is allowed because EventManager
		// walks a copy of its handler list.
		EventManager.instance.DetachListener(this, "BossFightEndedEvent", new DelegateEventHandler(this.onTick));
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		this.boss = SaveDataManager.instance.GetEnumType<Enums.BossType>("Achievement" + this._title + "Boss", this.boss, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		SaveDataManager.instance.SetEnumType<Enums.BossType>("Achievement" + this._title + "Boss", this.boss, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		SaveDataManager.instance.DeleteKey("Achievement" + this._title + "Boss");
	}

	private Enums.BossType boss;
}
