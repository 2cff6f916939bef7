/*
 * Once initialize has run, the first AngelPoroCaughtEvent marks the achievement complete, detaches
 * the listener and reports it to AchievementsManager; later catches change nothing.
 */
using System;

/// <summary>
/// Completes the first time an angel poro is caught.
/// </summary>
public class SaveAngelPoroAchievement : BPRAchievement
{
	public SaveAngelPoroAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.SaveAngelPoro, title, l_isSecret)
	{
	}

	public override string title
	{
		get
		{
			// The key comes from the stored title, lowercased and without "!": a title "Saved!"
			// looks up "saveangelporo achievement, title - saved".
			return Localization.Get("saveangelporo achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("saveangelporo achievement, description");
		}
	}

	public override void initialize()
	{
		// The guard keeps repeated initialize calls from adding a second listener.
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "AngelPoroCaughtEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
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
		EventManager.instance.DetachListener(this, "AngelPoroCaughtEvent", new DelegateEventHandler(this.onTick));
	}
}
