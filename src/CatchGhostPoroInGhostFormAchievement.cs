/*
 * Completes on the first GhostPoroCaughtInGhostFormEvent, then detaches its listener and hands the
 * completion to AchievementsManager.
 */
using System;

/// <summary>
/// Completes the first time a ghost poro is grabbed while in its ghost form.
/// </summary>
public class CatchGhostPoroInGhostFormAchievement : BPRAchievement
{
	public CatchGhostPoroInGhostFormAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CatchGhostPoroInGhostForm, title, l_isSecret)
	{
	}

	public override string title
	{
		get
		{
			// The raw title is lowercased and stripped of "!" to form the localization key; the
			// setter keeps the raw form.
			return Localization.Get("catchghostporoinghostform achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("catchghostporoinghostform achievement, description");
		}
	}

	public override void initialize()
	{
		// Guarded by initialized, so calling it again does not register a second listener.
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "GhostPoroCaughtInGhostFormEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed)
		{
			this._completed = true;
			// Detaching here means later ghost-form catches no longer call this handler after
			// completion.
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GhostPoroCaughtInGhostFormEvent", new DelegateEventHandler(this.onTick));
	}
}
