/*
 * Completes on the first MultiplePorosCaughtEvent, then stops listening and reports itself to
 * AchievementsManager.
 */
using System;

/// <summary>
/// Completes the first time one grab brings back more than one poro.
/// </summary>
public class CatchMultiplePorosWithSameGrabAchievement : BPRAchievement
{
	public CatchMultiplePorosWithSameGrabAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CatchMultiplePorosWithSameGrab, title, l_isSecret)
	{
	}

	public override string title
	{
		get
		{
			// Forms the localization key from the lowercased title without "!", e.g. "Two At
			// Once!" gives "... title - two at once".
			return Localization.Get("catchmultipleporoswithsamegrab achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("catchmultipleporoswithsamegrab achievement, description");
		}
	}

	public override void initialize()
	{
		// Repeated initialize calls are ignored once the listener is in place.
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "MultiplePorosCaughtEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed)
		{
			this._completed = true;
			// The handler is detached once the achievement is complete, since further
			// multi-catches change nothing.
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "MultiplePorosCaughtEvent", new DelegateEventHandler(this.onTick));
	}
}
