using System;
using UnityEngine;

/// <summary>
/// Completes the first time a row of poros is bumped while Braum, called in by his pickup, stands
/// on the field. No event names Braum, so each bump looks for the "standBehindBraum" tag, as the
/// bump code itself does.
/// </summary>
public class DanceWithBraumAchievement : BPRAchievement
{
	public DanceWithBraumAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.DanceWithBraum, title, l_isSecret)
	{
	}

	public override string title
	{
		get
		{
			return Localization.Get("dancewithbraum achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("dancewithbraum achievement, description");
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "PoroBumpedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed && GameObject.FindGameObjectsWithTag("standBehindBraum").Length > 0)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroBumpedEvent", new DelegateEventHandler(this.onTick));
	}
}
