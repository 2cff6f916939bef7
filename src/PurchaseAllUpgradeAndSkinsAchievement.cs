using System;

/// <summary>
/// Completes when every upgrade and every champion and skin that can be bought has been: not
/// upgrade 0 (None), nor Rusty Blitz, which unlocks only once every achievement, this one included,
/// is complete. Purchases raise no event, so the check runs at each game start, after the setup
/// screen where they are made.
/// </summary>
public class PurchaseAllUpgradeAndSkinsAchievement : BPRAchievement
{
	public PurchaseAllUpgradeAndSkinsAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.PurchaseAllUpgradeAndSkins, title, l_isSecret)
	{
	}

	public override string title
	{
		get
		{
			return Localization.Get("purchaseallupgradeandskins achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("purchaseallupgradeandskins achievement, description");
		}
	}

	private bool hasPurchasedEverything
	{
		get
		{
			for (int i = 1; i < UpgradeManager.instance.hasPurchasedUpgrade.Length; i++)
			{
				if (!UpgradeManager.instance.hasPurchasedUpgrade[i])
				{
					return false;
				}
			}
			for (int i = 0; i < ChampionManager.instance.hasPurchasedChampion.Length; i++)
			{
				if (!ChampionManager.instance.hasPurchasedChampion[i] && i != (int)Enums.PlayableChampions.RustyBlitz)
				{
					return false;
				}
			}
			return true;
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "GameStartedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed && this.hasPurchasedEverything)
		{
			this._completed = true;
			this.removeEventListeners();
			AchievementsManager.MarkAchievementCompleted(this, true);
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GameStartedEvent", new DelegateEventHandler(this.onTick));
	}
}
