/*
 * Tracks a streak of bumped rows against PoroManager's per-game counter. initialize subscribes
 * three handlers once: a new game or a stun moves the baseline, and each bump compares the counter
 * minus the baseline with num. On success the achievement completes and all three handlers are
 * detached. num and the baseline are saved, loaded and deleted under keys built from the raw
 * title.
 */
using System;

/// <summary>
/// Completes once num rows are bumped in one game without being stunned in between. Counts come
/// from PoroManager's per-game counter; a stun or a new game moves the baseline, startIndex.
/// </summary>
public class BumpRowsNoStunAchievement : BPRAchievement
{
	public BumpRowsNoStunAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.BumpRowsNoStun, title, l_isSecret)
	{
		this.num = l_num;
		this.startIndex = 0;
	}

	public override string title
	{
		get
		{
			// The localization key uses the stored title lowercased with every "!" removed, so a
			// stored "Bump Rows!" looks up "... title - bump rows".
			return Localization.Get("bumprowsnostun achievement, multiple, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return string.Format(Localization.Get("bumprowsnostun achievement, multiple, description"), NumberFormatTool.FormattedNumber(this.num));
		}
	}

	private int statValue
	{
		get
		{
			// With no PoroManager instance the value is 0.
			if (PoroManager.instance != null)
			{
				return PoroManager.instance.numRowsBumped;
			}
			return 0;
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			// The initialized flag keeps these from being added twice; removeEventListeners
			// detaches the same three handlers.
			EventManager.instance.AddListener(this, "GameStartedEvent", new DelegateEventHandler(this.onNewGame));
			EventManager.instance.AddListener(this, "PoroBumpedEvent", new DelegateEventHandler(this.onTick));
			EventManager.instance.AddListener(this, "PlayerStunnedEvent", new DelegateEventHandler(this.onStun));
			this.initialized = true;
		}
	}

	private bool onNewGame(IEvent e)
	{
		// PoroManager's counters start from 0 in each game, and so does the baseline.
		this.startIndex = 0;
		return true;
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed)
		{
			// Example: with num 10 and a stun at 5 rows, startIndex is 5, so the achievement
			// completes on the bump that brings numRowsBumped to 15.
			if (this.statValue - this.startIndex >= this.num)
			{
				this._completed = true;
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				// Set only while the goal is still unmet.
				this.updatedThisGame = true;
			}
		}
		return true;
	}

	private bool onStun(IEvent e)
	{
		// Only rows bumped after the latest stun count.
		this.startIndex = this.statValue;
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GameStartedEvent", new DelegateEventHandler(this.onNewGame));
		EventManager.instance.DetachListener(this, "PoroBumpedEvent", new DelegateEventHandler(this.onTick));
		EventManager.instance.DetachListener(this, "PlayerStunnedEvent", new DelegateEventHandler(this.onStun));
	}

	public override float getProgress()
	{
		// For num of 1 or less the base progress is used; otherwise num 20 with a streak of 5
		// gives 25.
		if (!this.completed && this.num > 1)
		{
			return 100f * ((float)this.currentStreak / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			return string.Format(Localization.Get("bumprowsnostun achievement, multiple, progress"), NumberFormatTool.FormattedNumber(this.currentStreak), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	private int currentStreak
	{
		get
		{
			// Clamped because the saved baseline can be above the counters of a new game.
			int streak = this.statValue - this.startIndex;
			return (streak < 0) ? 0 : streak;
		}
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string key = "Achievement" + this._title;
		// The stored values replace the constructor's, which serve only as defaults when no key is
		// saved.
		this.num = SaveDataManager.instance.GetInt(key + "Num", this.num, false);
		this.startIndex = SaveDataManager.instance.GetInt(key + "StartIndex", this.startIndex, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.SetInt(key + "Num", this.num, false, false);
		SaveDataManager.instance.SetInt(key + "StartIndex", this.startIndex, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.DeleteKey(key + "Num");
		SaveDataManager.instance.DeleteKey(key + "StartIndex");
	}

	public override void resetSelf()
	{
		base.resetSelf();
		// Only the baseline is reset here; num keeps its value.
		this.startIndex = 0;
	}

	private int num;

	private int startIndex;
}
