/*
 * Counts boss defeats within one game. GameStartedEvent zeroes the local copy of the count, and
 * each fight end copies BossManager's count and compares it with num. Between completion checks,
 * the copy feeds getProgress and getProgressString. Only num is saved, under the raw title plus
 * "Num".
 */
using System;

/// <summary>
/// Completes once num bosses are defeated in a single game. The count is BossManager's, which counts
/// each boss once (a strong grab ends the fight more than once); it is never saved.
/// </summary>
public class DefeatBossesOneGameAchievement : BPRAchievement
{
	public DefeatBossesOneGameAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.DefeatBossesOneGame, title, l_isSecret)
	{
		this.num = l_num;
		this.bossesDefeated = 0;
	}

	public override string title
	{
		get
		{
			return Localization.Get("defeatbossesonegame achievement, multiple, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return string.Format(Localization.Get("defeatbossesonegame achievement, multiple, description"), NumberFormatTool.FormattedNumber(this.num));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "GameStartedEvent", new DelegateEventHandler(this.onNewGame));
			EventManager.instance.AddListener(this, "BossFightEndedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onNewGame(IEvent e)
	{
		// The copy reads 0 until the first fight end of the new game replaces it with
		// BossManager's count.
		this.bossesDefeated = 0;
		return true;
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed)
		{
			// The count is copied rather than incremented here, so a fight end delivered twice
			// cannot add twice.
			this.bossesDefeated = BossManager.instance.numBossesDefeatedThisGame;
			if (this.bossesDefeated >= this.num)
			{
				this._completed = true;
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				// updatedThisGame is base state, raised only on ends that leave the target
				// unreached.
				this.updatedThisGame = true;
			}
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GameStartedEvent", new DelegateEventHandler(this.onNewGame));
		EventManager.instance.DetachListener(this, "BossFightEndedEvent", new DelegateEventHandler(this.onTick));
	}

	public override float getProgress()
	{
		// With num of 1 the bar stays on the base value. Both counts are cast to float, so 2 of 5
		// bosses gives 100 × 2 / 5 = 40 rather than the 0 that integer division would give.
		if (!this.completed && this.num > 1)
		{
			return 100f * ((float)this.bossesDefeated / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed)
		{
			// Shows the live count against num, for example "2" and "5" filled into the localized
			// progress text.
			return string.Format(Localization.Get("defeatbossesonegame achievement, multiple, progress"), NumberFormatTool.FormattedNumber(this.bossesDefeated), NumberFormatTool.FormattedNumber(this.num));
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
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
		SaveDataManager.instance.DeleteKey("Achievement" + this._title + "Num");
	}

	private int num;

	private int bossesDefeated;
}
