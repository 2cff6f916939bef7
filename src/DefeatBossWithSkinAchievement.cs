/*
 * Completes the first time a fight against its boss ends while ChampionManager's current champion
 * is the chosen skin. A single listener on fight ends does the check, reading the champion when
 * EventManager delivers the event, and removes itself once completed. Boss and skin are each saved
 * under the raw title plus their own suffix.
 */
using System;

/// <summary>
/// Completes when boss is defeated while playing as skin.
/// </summary>
public class DefeatBossWithSkinAchievement : BPRAchievement
{
	public DefeatBossWithSkinAchievement(Enums.BossType l_boss, Enums.PlayableChampions l_skin, string title, bool l_isSecret) : base(Enums.AchievementType.DefeatBossWithSkin, title, l_isSecret)
	{
		this.boss = l_boss;
		this.skin = l_skin;
	}

	public override string title
	{
		get
		{
			return Localization.Get("defeatbosswithskin achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			// The skin's display name comes from its champions-tab key; for example RustyBlitz
			// looks up "championstab rustyblitz".
			return string.Format(Localization.Get("defeatbosswithskin achievement, description"), Localization.Get(this.boss.ToString().ToLower() + "titlecard name"), Localization.Get(string.Format("championstab {0}", this.skin.ToString().ToLower())));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			// The initialized flag stops a second initialize from adding the handler again;
			// EventManager would also refuse the duplicate.
			EventManager.instance.AddListener(this, "BossFightEndedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		// The champion is compared as a whole PlayableChampions value, so Blitzcrank and
		// RustyBlitz count as different skins.
		if (!this.completed && ((BossFightEndedEvent)e).boss == this.boss && ChampionManager.instance.currentChampion == this.skin)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "BossFightEndedEvent", new DelegateEventHandler(this.onTick));
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string key = "Achievement" + this._title;
		this.boss = SaveDataManager.instance.GetEnumType<Enums.BossType>(key + "Boss", this.boss, false);
		this.skin = SaveDataManager.instance.GetEnumType<Enums.PlayableChampions>(key + "Skin", this.skin, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.SetEnumType<Enums.BossType>(key + "Boss", this.boss, false, false);
		SaveDataManager.instance.SetEnumType<Enums.PlayableChampions>(key + "Skin", this.skin, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		// Both suffixed keys are deleted, matching the two that saveSelf writes.
		string key = "Achievement" + this._title;
		SaveDataManager.instance.DeleteKey(key + "Boss");
		SaveDataManager.instance.DeleteKey(key + "Skin");
	}

	private Enums.BossType boss;

	private Enums.PlayableChampions skin;
}
