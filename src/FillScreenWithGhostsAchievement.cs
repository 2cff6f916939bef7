/*
 * Once initialize has run, every NewPoroSpawnedEvent reaches onTick, which looks only at ghost
 * spawns and counts the ghost poros in all lanes' contents. When that count reaches num, the
 * achievement is completed, stops listening and is reported to AchievementsManager. The target num
 * is saved, loaded and deleted under one key built from the stored, unlocalized title, so all
 * three must use the same key.
 */
using System;
using UnityEngine;

/// <summary>
/// Completes when, right after ghost poros are spawned, num or more ghost poros are in play at
/// once.
/// </summary>
public class FillScreenWithGhostsAchievement : BPRAchievement
{
	public FillScreenWithGhostsAchievement(int l_num, string title, bool l_isSecret) : base(Enums.AchievementType.FillScreenWithGhosts, title, l_isSecret)
	{
		this.num = l_num;
	}

	public override string title
	{
		get
		{
			// The localization key is the stored title lowercased with every "!" removed; a title
			// of "Boo!" gives "fillscreenwithghosts achievement, title - boo".
			return Localization.Get("fillscreenwithghosts achievement, title - " + this._title.ToLower().Replace("!", string.Empty));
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
			return string.Format(Localization.Get("fillscreenwithghosts achievement, description"), NumberFormatTool.FormattedNumber(this.num));
		}
	}

	public override void initialize()
	{
		// The flag keeps a second initialize from adding a second listener.
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "NewPoroSpawnedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		// After completion, or for any other poro type, the event is ignored.
		if (!this.completed && ((NewPoroSpawnedEvent)e).poroType == Enums.SpecialPoroType.Ghost)
		{
			// The lanes' contents hold what is in play; the ghost poros among them are counted.
			int ghosts = 0;
			for (int i = 0; i < LaneManager.instance.spawns.Length; i++)
			{
				foreach (GameObject content in LaneManager.instance.spawns[i].laneContents)
				{
					IAmPoroBehavior iAmPoro = content.GetComponent<IAmPoroBehavior>();
					if (iAmPoro != null && iAmPoro.poroType == Enums.SpecialPoroType.Ghost)
					{
						ghosts++;
					}
				}
			}
			if (ghosts >= this.num)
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
		EventManager.instance.DetachListener(this, "NewPoroSpawnedEvent", new DelegateEventHandler(this.onTick));
	}

	protected override void loadAchievement()
	{
		base.loadAchievement();
		// If no value has been saved, the num passed to the constructor is kept.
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
}
