/*
 * Keeps a per-game bump count for each fat poro. initialize subscribes once to game-start and
 * poro-bump events, onNewGame empties the counts, and onBump looks up each bumped id so that only
 * fat poros are counted. The first id to reach num completes the achievement, detaches both
 * listeners and reports to AchievementsManager. num itself is saved and loaded under the key
 * "Achievement" + _title + "Num".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Completes when one fat poro is knocked back by num bumps in a single game. Bumps are counted per
/// poro, keyed by IAmPoroBehavior.myOwnSpecialID, and cleared at each game start.
/// </summary>
public class BumpSameFatPoroAchievement : BPRAchievement
{
	public BumpSameFatPoroAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.BumpSameFatPoro, title, l_isSecret)
	{
		this.num = l_num;
		this.bumpsPerPoro = new Dictionary<int, int>();
	}

	public override string title
	{
		get
		{
			// The key uses the lowercased title with every "!" dropped, so a _title of "Bump It!"
			// reads the entry "bumpsamefatporo achievement, title - bump it".
			return Localization.Get("bumpsamefatporo achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return string.Format(Localization.Get("bumpsamefatporo achievement, description"), NumberFormatTool.FormattedNumber(this.num));
		}
	}

	public override void initialize()
	{
		if (!this.initialized)
		{
			// The initialized flag keeps a second call from adding the same listeners twice.
			EventManager.instance.AddListener(this, "GameStartedEvent", new DelegateEventHandler(this.onNewGame));
			EventManager.instance.AddListener(this, "PoroBumpedEvent", new DelegateEventHandler(this.onBump));
			this.initialized = true;
		}
	}

	private bool onNewGame(IEvent e)
	{
		this.bumpsPerPoro.Clear();
		return true;
	}

	private bool onBump(IEvent e)
	{
		if (!this.completed)
		{
			List<int> bumpedIDs = ((PoroBumpedEvent)e).bumpedPorosMinionIDs;
			for (int i = 0; i < bumpedIDs.Count; i++)
			{
				// A lane can hold rows of several types, so each bumped poro's own type is checked.
				GameObject poro = IAmPoroBehavior.FindPoroWithID(bumpedIDs[i]);
				if (poro != null && poro.GetComponent<IAmPoroBehavior>().poroType == Enums.SpecialPoroType.Fat)
				{
					int id = bumpedIDs[i];
					if (!this.bumpsPerPoro.ContainsKey(id))
					{
						this.bumpsPerPoro.Add(id, 0);
					}
					// A count starts at 0 the first time an id is seen, so with num 3 the third
					// bump of the same fat poro in one game completes the achievement.
					this.bumpsPerPoro[id] = this.bumpsPerPoro[id] + 1;
					if (this.bumpsPerPoro[id] >= this.num)
					{
						this._completed = true;
						this.removeEventListeners();
						AchievementsManager.MarkAchievementCompleted(this, true);
						// Stops the loop so the remaining ids in this event are not counted after
						// completion.
						break;
					}
				}
			}
		}
		return true;
	}

	protected override void removeEventListeners()
	{
		EventManager.instance.DetachListener(this, "GameStartedEvent", new DelegateEventHandler(this.onNewGame));
		EventManager.instance.DetachListener(this, "PoroBumpedEvent", new DelegateEventHandler(this.onBump));
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		// A saved target replaces the one given to the constructor, which serves only as the
		// default.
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

	private Dictionary<int, int> bumpsPerPoro;
}
