/*
 * Keeps a streak of grabbed catches in area: PoroCaughtEvent raises it, while GrabMissedEvent and
 * GameStartedEvent both go to onMiss and set it back to 0. Catches outside area and catches from
 * powerups leave it unchanged. Only num and area are saved.
 */
using System;

/// <summary>
/// Completes once num poros are grabbed in area without a missed grab in between. The streak is
/// kept here, broken by any miss and cleared at each game start; it is never saved.
/// </summary>
public class CatchPorosNoMissAchievement : BPRAchievement
{
	public CatchPorosNoMissAchievement(int l_num, Enums.BackgroundAreas l_area, string title, bool l_isSecret) : base(Enums.AchievementType.CatchPorosNoMiss, title, l_isSecret)
	{
		this.num = l_num;
		this.area = l_area;
		this.streak = 0;
	}

	public override string title
	{
		get
		{
			return Localization.Get("catchporosnomiss achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			// The area's enum name is lowercased and followed by " button" to form the key for its
			// localized name.
			return string.Format(Localization.Get("catchporosnomiss achievement, description"), NumberFormatTool.FormattedNumber(this.num), Localization.Get(string.Format("{0} button", this.area.ToString().ToLower())));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			// Starting a game clears the streak through the same handler as a miss, so a streak
			// never spans two games.
			EventManager.instance.AddListener(this, "GameStartedEvent", new DelegateEventHandler(this.onMiss));
			EventManager.instance.AddListener(this, "GrabMissedEvent", new DelegateEventHandler(this.onMiss));
			EventManager.instance.AddListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	/// <summary>
	/// Shared by both reset events; the event itself is not read.
	/// </summary>
	private bool onMiss(IEvent e)
	{
		this.streak = 0;
		return true;
	}

	private bool onTick(IEvent e)
	{
		// Poros taken by a powerup were not grabbed, so they neither add to nor break the streak.
		if (!this.completed && !((PoroCaughtEvent)e).fromPowerup && BackgroundManager.instance.currentBackground == this.area)
		{
			// E.g. num 5: four catches in area then a miss leave streak 0, and five more in a row
			// complete it.
			this.streak++;
			if (this.streak >= this.num)
			{
				this._completed = true;
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				// Flags progress while the streak is short of num.
				this.updatedThisGame = true;
			}
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GameStartedEvent", new DelegateEventHandler(this.onMiss));
		EventManager.instance.DetachListener(this, "GrabMissedEvent", new DelegateEventHandler(this.onMiss));
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
	}

	public override float getProgress()
	{
		if (!this.completed && this.num > 1)
		{
			// Progress follows the current streak, so it drops to 0 after a miss; e.g. streak 3 of
			// num 10 gives 30.
			return 100f * ((float)this.streak / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			return string.Format(Localization.Get("catchporosnomiss achievement, progress"), NumberFormatTool.FormattedNumber(this.streak), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string key = "Achievement" + this._title;
		this.num = SaveDataManager.instance.GetInt(key + "Num", this.num, false);
		// The saved area replaces the constructor's, keyed by the title plus "Area".
		this.area = SaveDataManager.instance.GetEnumType<Enums.BackgroundAreas>(key + "Area", this.area, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.SetInt(key + "Num", this.num, false, false);
		SaveDataManager.instance.SetEnumType<Enums.BackgroundAreas>(key + "Area", this.area, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.DeleteKey(key + "Num");
		// Only the goal and area keys exist to remove.
		SaveDataManager.instance.DeleteKey(key + "Area");
	}

	private int num;

	private Enums.BackgroundAreas area;

	/// <summary>
	/// Consecutive grabbed catches in area since the last miss or game start.
	/// </summary>
	private int streak;
}
