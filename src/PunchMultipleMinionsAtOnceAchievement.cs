/*
 * Listens for MultipleMinionsPunchedEvent once initialize has subscribed, and on the first such
 * event marks itself completed, detaches the listener and reports to AchievementsManager. With no
 * count to keep, it overrides none of the save, load or progress methods.
 */
using System;

/// <summary>
/// Completes the first time one punch hits more than one minion.
/// </summary>
public class PunchMultipleMinionsAtOnceAchievement : BPRAchievement
{
	public PunchMultipleMinionsAtOnceAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.PunchMultipleMinionsAtOnce, title, l_isSecret)
	{
	}

	public override string title
	{
		get
		{
			return Localization.Get("punchmultipleminionsatonce achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("punchmultipleminionsatonce achievement, description");
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "MultipleMinionsPunchedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		// Any event that arrives after completion changes nothing here.
		if (!this.completed)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "MultipleMinionsPunchedEvent", new DelegateEventHandler(this.onTick));
	}
}
