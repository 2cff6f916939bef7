/*
 * Completes once the number of story wins as one champion reaches num, checking on each
 * VictoryEvent. The win count is read from a statistic named after the champion's enum value.
 * Character and target are saved under keys built from the raw title.
 */
using System;

public class CompleteStoryModeAsCharacterAchievement : BPRAchievement
{
	public CompleteStoryModeAsCharacterAchievement(string title, bool l_isSecret, Enums.BasePlayableChampions l_character, int l_num = 1) : base(Enums.AchievementType.CompleteStoryModeAsCharacter, title, l_isSecret)
	{
		this.character = l_character;
		this.num = l_num;
	}

	public override string title
	{
		get
		{
			return Localization.Get("completestorymodeascharacter achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			if (this.num == 1)
			{
				// With a target of 1, the localized description is used, with the champion name
				// taken from "championstab " plus the lowercased enum name. Larger targets use an
				// English sentence.
				return string.Format(Localization.Get("completestorymodeascharacter achievement, description"), Localization.Get(string.Format("championstab {0}", this.character.ToString().ToLower())));
			}
			return "Complete Story Mode as " + this.character.ToString() + " " + NumberFormatTool.FormattedNumber(this.num) + " times.";
		}
	}

	private int numTimesBeaten
	{
		get
		{
			// The statistic key is "numTimeGamesBeatenAs" followed by the enum name with its
			// original casing.
			return StatisticsManager.GetStatistic(string.Format("numTimeGamesBeatenAs{0}", this.character.ToString()));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "VictoryEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed)
		{
			// Below the target, updatedThisGame is set instead.
			if (this.numTimesBeaten >= this.num)
			{
				this._completed = true;
				this.removeEventListeners();
				AchievementsManager.MarkAchievementCompleted(this, true);
			}
			else
			{
				this.updatedThisGame = true;
			}
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "VictoryEvent", new DelegateEventHandler(this.onTick));
	}

	public override float getProgress()
	{
		if (!this.completed && this.num > 1)
		{
			// For example, 2 wins against a target of 5 gives 100 × 2 / 5 = 40.
			return 100f * ((float)this.numTimesBeaten / (float)this.num);
		}
		return base.getProgress();
	}

	public override string getProgressString()
	{
		if (!this.completed && this.num > 1)
		{
			// This shows how many wins remain rather than how many are done. For example, a target
			// of 5 with 2 wins gives "3/5 remain.", and an overshoot is clamped to 0.
			int num = this.num - this.numTimesBeaten;
			num = ((num < 0) ? 0 : num);
			return NumberFormatTool.FormattedNumber(num) + "/" + NumberFormatTool.FormattedNumber(this.num) + " remain.";
		}
		return base.getProgressString();
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		string key = "Achievement" + this._title;
		// The current character and target are the defaults for missing keys.
		this.character = SaveDataManager.instance.GetEnumType<Enums.BasePlayableChampions>(key + "Character", this.character, false);
		this.num = SaveDataManager.instance.GetInt(key + "Num", this.num, false);
	}

	public override void saveSelf()
	{
		base.saveSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.SetEnumType<Enums.BasePlayableChampions>(key + "Character", this.character, false, false);
		SaveDataManager.instance.SetInt(key + "Num", this.num, false, false);
	}

	public override void deleteSelf()
	{
		base.deleteSelf();
		string key = "Achievement" + this._title;
		SaveDataManager.instance.DeleteKey(key + "Character");
		SaveDataManager.instance.DeleteKey(key + "Num");
	}

	private Enums.BasePlayableChampions character;

	private int num;
}
