/*
 * Compares PoroManager's catch count for the running game with num on each PoroCaughtEvent, but
 * only while GameManager reports infinite mode; in any other game the count reads as 0. Only num
 * is saved, so progress never carries from one game to the next.
 */
using System;

/// <summary>
/// Completes once num poros are caught in a single infinite-mode game, read from PoroManager's
/// per-game counters.
/// </summary>
public class CatchPorosInfiniteModeAchievement : BPRAchievement
{
	public CatchPorosInfiniteModeAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.CatchPorosInfiniteMode, title, l_isSecret)
	{
		this.num = l_num;
	}

	public override string title
	{
		get
		{
			return Localization.Get("catchporosinfinitemode achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return string.Format(Localization.Get("catchporosinfinitemode achievement, description"), NumberFormatTool.FormattedNumber(this.num));
		}
	}

	private int caughtThisGame
	{
		get
		{
			// Catches in a story game, or with no PoroManager, count as 0.
			if (PoroManager.instance != null && GameManager.instance != null && GameManager.instance.isInfiniteMode)
			{
				return PoroManager.instance.numPorosCaught;
			}
			return 0;
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed)
		{
			// Outside infinite mode caughtThisGame is 0, so with a positive num a catch in another
			// mode only sets updatedThisGame.
			if (this.caughtThisGame >= this.num)
			{
				this._completed = true;
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				// Flags progress for this game while the count is under num.
				this.updatedThisGame = true;
			}
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "PoroCaughtEvent", new DelegateEventHandler(this.onTick));
	}

	public override float getProgress()
	{
		if (!this.completed && this.num > 1)
		{
			// E.g. 20 caught toward num 50 gives 40; outside infinite mode this reads 0.
			return 100f * ((float)this.caughtThisGame / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			// Shows the current game's count, 0 outside infinite mode, against num.
			return string.Format(Localization.Get("catchporosinfinitemode achievement, progress"), NumberFormatTool.FormattedNumber(this.caughtThisGame), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		// Only the goal is restored; the count lives in PoroManager.
		this.num = SaveDataManager.instance.GetInt("Achievement" + this._title + "Num", this.num, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		SaveDataManager.instance.SetInt("Achievement" + this._title + "Num", this.num, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		// Removes the saved goal key built from the raw title.
		SaveDataManager.instance.DeleteKey("Achievement" + this._title + "Num");
	}

	/// <summary>
	/// Catches needed within one infinite-mode game.
	/// </summary>
	private int num;
}
