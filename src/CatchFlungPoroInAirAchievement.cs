/*
 * Waits for one CaughtFlungPoroInAirEvent, then marks itself complete, stops listening and reports
 * the completion to AchievementsManager.
 */
using System;

/// <summary>
/// Completes the first time a poro flung by Singed is grabbed before it lands.
/// </summary>
public class CatchFlungPoroInAirAchievement : BPRAchievement
{
	public CatchFlungPoroInAirAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CatchFlungPoroInAir, title, l_isSecret)
	{
	}

	public override string title
	{
		get
		{
			// The key comes from the lowercased title with "!" removed, so a title "Nice Catch!"
			// looks up "... title - nice catch".
			return Localization.Get("catchflungporoinair achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("catchflungporoinair achievement, description");
		}
	}

	public override void initialize()
	{
		// The initialized flag keeps repeated calls from adding the listener twice.
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "CaughtFlungPoroInAirEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed)
		{
			this._completed = true;
			// Once complete, no later event needs to reach this handler, so it is detached before
			// the completion is reported.
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "CaughtFlungPoroInAirEvent", new DelegateEventHandler(this.onTick));
	}
}
