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
		if (!this.initialized)
		{
			EventManager.instance.AddListener(this, "NewPoroSpawnedEvent", new DelegateEventHandler(this.onTick));
			this.initialized = true;
		}
	}

	private bool onTick(IEvent e)
	{
		if (!this.completed && ((NewPoroSpawnedEvent)e).poroType == Enums.SpecialPoroType.Ghost)
		{
			// Pooled poros waiting for reuse are inactive, so only poros in play are found.
			int ghosts = 0;
			GameObject[] poroArray = GameObject.FindGameObjectsWithTag("poro");
			for (int i = 0; i < poroArray.Length; i++)
			{
				IAmPoroBehavior iAmPoro = poroArray[i].GetComponent<IAmPoroBehavior>();
				if (iAmPoro != null && iAmPoro.poroType == Enums.SpecialPoroType.Ghost)
				{
					ghosts++;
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
