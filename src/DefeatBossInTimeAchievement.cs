/*
 * Times a fight against one boss and completes when that boss's fight ends within the limit.
 * onFightStarted stamps the start in scaled game time, and onFightEnded compares the elapsed time
 * and then clears the stamp. Both handlers get their events through EventManager, one update after
 * the events were queued. Only the boss is saved, under a key built from the raw title; the limit
 * and the stamp are not.
 */
using System;
using UnityEngine;

/// <summary>
/// Completes when boss is defeated no more than seconds after its fight started. The fight is timed
/// in scaled game time, so time spent paused does not count.
/// </summary>
public class DefeatBossInTimeAchievement : BPRAchievement
{
	public DefeatBossInTimeAchievement(Enums.BossType l_boss, float l_seconds, string title, bool l_isSecret) : base(Enums.AchievementType.DefeatBossInTime, title, l_isSecret)
	{
		this.boss = l_boss;
		this.seconds = l_seconds;
		this.fightStartTime = -1f;
	}

	public override string title
	{
		get
		{
			// The key drops case and every "!", so a raw title "Speed Run!" looks up the key
			// ending in "title - speed run".
			return Localization.Get("defeatbossintime achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			// Seconds is truncated for display, so a limit of 90.5 shows as 90.
			return string.Format(Localization.Get("defeatbossintime achievement, description"), Localization.Get(this.boss.ToString().ToLower() + "titlecard name"), NumberFormatTool.FormattedNumber((int)this.seconds));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "BossFightStartedEvent", new DelegateEventHandler(this.onFightStarted));
			EventManager.instance.AddListener(this, "BossFightEndedEvent", new DelegateEventHandler(this.onFightEnded));
			this.initialized = true;
		}
	}

	private bool onFightStarted(IEvent e)
	{
		if (((BossFightStartedEvent)e).boss == this.boss)
		{
			this.fightStartTime = Time.time;
		}
		return true;
	}

	private bool onFightEnded(IEvent e)
	{
		// A fight whose start was not seen (fightStartTime below 0) never counts.
		if (!this.completed && ((BossFightEndedEvent)e).boss == this.boss && this.fightStartTime >= 0f && Time.time - this.fightStartTime <= this.seconds)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		// Cleared after every end, whatever its boss, so a repeated end, or an end after another
		// boss's fight, needs a fresh start before it can count.
		this.fightStartTime = -1f;
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "BossFightStartedEvent", new DelegateEventHandler(this.onFightStarted));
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

	private float seconds;

	private float fightStartTime;
}
