/*
 * Keeps a bump count for each powerup pickup object. initialize subscribes once to bump and lost
 * events, onBump raises the pickup's count, and onLost drops its entry. Reaching num completes the
 * achievement, detaches both listeners and reports to AchievementsManager. num is saved and loaded
 * under "Achievement" + _title + "Num".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Completes when one powerup pickup is bumped num times before it is lost. Bumps are counted per
/// pickup object and forgotten when that pickup is lost, so a pooled pickup starts again at 0.
/// </summary>
public class BumpSamePowerupAchievement : BPRAchievement
{
	public BumpSamePowerupAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.BumpSamePowerup, title, l_isSecret)
	{
		this.num = l_num;
		this.bumpsPerPowerup = new Dictionary<GameObject, int>();
	}

	public override string title
	{
		get
		{
			// The key is built from the lowercased _title with every "!" removed.
			return Localization.Get("bumpsamepowerup achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return string.Format(Localization.Get("bumpsamepowerup achievement, description"), NumberFormatTool.FormattedNumber(this.num));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			// The initialized flag ensures the listeners are added only once.
			EventManager.instance.AddListener(this, "PowerupBumpedEvent", new DelegateEventHandler(this.onBump));
			EventManager.instance.AddListener(this, "PowerupLostEvent", new DelegateEventHandler(this.onLost));
			this.initialized = true;
		}
	}

	private bool onBump(IEvent e)
	{
		if (!this.completed)
		{
			GameObject powerup = ((PowerupBumpedEvent)e).powerup;
			if (!this.bumpsPerPowerup.ContainsKey(powerup))
			{
				this.bumpsPerPowerup.Add(powerup, 0);
			}
			// With num 5, the fifth bump of one pickup before a PowerupLostEvent for it completes
			// the achievement.
			this.bumpsPerPowerup[powerup] = this.bumpsPerPowerup[powerup] + 1;
			if (this.bumpsPerPowerup[powerup] >= this.num)
			{
				this._completed = true;
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
		}
		return true;
	}

	private bool onLost(IEvent e)
	{
		// Removing a pickup that was never bumped leaves the dictionary unchanged.
		this.bumpsPerPowerup.Remove(((PowerupLostEvent)e).powerup);
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PowerupBumpedEvent", new DelegateEventHandler(this.onBump));
		EventManager.instance.DetachListener(this, "PowerupLostEvent", new DelegateEventHandler(this.onLost));
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		// A saved target, if present, replaces the constructor's num.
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

	private Dictionary<GameObject, int> bumpsPerPowerup;
}
