/*
 * Tracks one flag per fight. A start against its boss clears wasHit, any boss attack that hits the
 * player sets it, and an end against its boss with the flag still clear completes the achievement.
 * All three handlers run when EventManager delivers their events, in queue order, one update after
 * queueing. Only the boss is saved; the flag is rebuilt from events in each fight.
 */
using System;

/// <summary>
/// Completes when a fight against boss ends in its defeat with no boss attack having hit the
/// player since that fight started.
/// </summary>
public class DefeatBossWithoutGettingHitAchievement : BPRAchievement
{
	public DefeatBossWithoutGettingHitAchievement(Enums.BossType l_boss, string title, bool l_isSecret) : base(Enums.AchievementType.DefeatBossWithoutGettingHit, title, l_isSecret)
	{
		this.boss = l_boss;
		// Only the start of a fight against boss clears it, so an end seen without its start never
		// counts.
		this.wasHit = true;
	}

	public override string title
	{
		get
		{
			// Unlike the other boss achievements here, these keys carry a ", multiple," part; the
			// title key still drops case and every "!".
			return Localization.Get("defeatbosswithoutgettinghit achievement, multiple, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return string.Format(Localization.Get("defeatbosswithoutgettinghit achievement, multiple, description"), Localization.Get(this.boss.ToString().ToLower() + "titlecard name"));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "BossFightStartedEvent", new DelegateEventHandler(this.onFightStarted));
			EventManager.instance.AddListener(this, "HitByBossAttackEvent", new DelegateEventHandler(this.onHit));
			EventManager.instance.AddListener(this, "BossFightEndedEvent", new DelegateEventHandler(this.onFightEnded));
			this.initialized = true;
		}
	}

	private bool onFightStarted(IEvent e)
	{
		if (((BossFightStartedEvent)e).boss == this.boss)
		{
			this.wasHit = false;
		}
		return true;
	}

	private bool onHit(IEvent e)
	{
		// The hit's boss is not checked, so any boss attack that lands after the start spoils the
		// fight until the next start clears the flag.
		this.wasHit = true;
		return true;
	}

	private bool onFightEnded(IEvent e)
	{
		// Queue order matters: a hit queued before the end in the same frame is handled first and
		// fails the fight.
		if (!this.completed && ((BossFightEndedEvent)e).boss == this.boss && !this.wasHit)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		// All three handlers go together, so a completed achievement stops following hits and
		// starts.
		EventManager.instance.DetachListener(this, "BossFightStartedEvent", new DelegateEventHandler(this.onFightStarted));
		EventManager.instance.DetachListener(this, "HitByBossAttackEvent", new DelegateEventHandler(this.onHit));
		EventManager.instance.DetachListener(this, "BossFightEndedEvent", new DelegateEventHandler(this.onFightEnded));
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

	private bool wasHit;
}
