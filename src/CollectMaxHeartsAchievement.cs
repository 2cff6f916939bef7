/*
 * Completes when, after a heart is collected, HealthManager's lives reach Constants.MAX_LIVES.
 * Because it checks only on LifeCollectedEvent, reaching the maximum any other way is not noticed
 * until the next pickup. It saves nothing of its own, so load, save and delete only call the base.
 */
using System;

public class CollectMaxHeartsAchievement : BPRAchievement
{
	public CollectMaxHeartsAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CollectMaxHearts, title, l_isSecret)
	{
	}

	public override string title
	{
		get
		{
			return Localization.Get("collectmaxhearts achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("collectmaxhearts achievement, description");
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "LifeCollectedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		// The >= comparison also covers lives above the maximum.
		if (!this.completed && HealthManager.instance.lives >= Constants.instance.MAX_LIVES)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "LifeCollectedEvent", new DelegateEventHandler(this.onTick));
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
	}

	public override void saveSelf()
	{
		base.saveSelf();
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
	}
}
