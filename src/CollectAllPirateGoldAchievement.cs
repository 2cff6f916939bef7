/*
 * Completes once ten pirate gold pickups are recorded for any single poro ID within one game. A
 * dictionary holds a pickup count per poro ID and is emptied at every GameStartedEvent, so counts
 * never carry over between games. The counts are not saved, so only the base completion data
 * persists.
 */
using System;
using System.Collections.Generic;

public class CollectAllPirateGoldAchievement : BPRAchievement
{
	public CollectAllPirateGoldAchievement(string title, bool l_isSecret) : base(Enums.AchievementType.CollectAllPirateGold, title, l_isSecret)
	{
		this.currentCoinsCollectedInfo = new Dictionary<int, int>();
	}

	public override string title
	{
		get
		{
			return Localization.Get("collectallpirategold achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return Localization.Get("collectallpirategold achievement, description");
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "GameStartedEvent", new DelegateEventHandler(this.onNewGame));
			EventManager.instance.AddListener(this, "PirateGoldCollectedEvent", new DelegateEventHandler(this.onGold));
			this.initialized = true;
		}
	}

	private bool onNewGame(IEvent e)
	{
		// Clearing at game start means the ten pickups must happen within a single game.
		this.currentCoinsCollectedInfo.Clear();
		return true;
	}

	private bool onGold(IEvent e)
	{
		if (!this.completed)
		{
			bool hasCollectedAll = false;
			// The cast assumes every PirateGoldCollectedEvent delivered here is a
			// PirateGoldCollectedEvent instance.
			int poroID = ((PirateGoldCollectedEvent)e).poroID;
			if (!this.currentCoinsCollectedInfo.ContainsKey(poroID))
			{
				this.currentCoinsCollectedInfo.Add(poroID, 0);
			}
			// A new ID is first added with 0 and then incremented, so its first pickup counts as 1
			// and its tenth reaches 10.
			this.currentCoinsCollectedInfo[poroID]++;
			// The threshold applies to each ID on its own. Ten pickups spread over different IDs
			// do not complete the achievement.
			if (this.currentCoinsCollectedInfo[poroID] >= 10)
			{
				hasCollectedAll = true;
			}
			if (hasCollectedAll)
			{
				this._completed = true;
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GameStartedEvent", new DelegateEventHandler(this.onNewGame));
		EventManager.instance.DetachListener(this, "PirateGoldCollectedEvent", new DelegateEventHandler(this.onGold));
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

	private Dictionary<int, int> currentCoinsCollectedInfo;
}
