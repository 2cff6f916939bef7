/*
 * Map-area button on the setup screen. The area comes from the object's own name. On enable it
 * decides whether the area is open, sets the portrait and label to match, and listens for language
 * changes so the label can be re-localised. A click selects the area when open, otherwise it shows
 * a "finish the previous level" message. SetFrameHighlighted lets the owning map-button set mark
 * the selected area.
 */
using UnityEngine;

public class SetupScreenSetUpMapButtonBehavior : MonoBehaviour {
	private Transform myTransform;

	private UISprite portrait;
	private UILabel text;

	private UISprite frame;

	private UILabel messageText;

	private Enums.BackgroundAreas area;

	private Enums.BossType bossToUnlock;

	private bool isUnlocked;
	
	public static bool DEBUG_UNLOCK = false;

	private void OnEnable () {
		myTransform = transform;

		portrait = myTransform.Find("portrait").GetComponent<UISprite>();
		text = myTransform.Find("text").GetComponent<UILabel>();

		frame = myTransform.Find("frame").GetComponent<UISprite>();

		messageText = PopupCollection.instance.confirmMessagePopup.transform.FindChildRecursive("text").GetComponent<UILabel>();

		string areaName = myTransform.name;
		// Enum.Parse throws if the object name is not exactly a BackgroundAreas member name.
		area = (Enums.BackgroundAreas) System.Enum.Parse(typeof(Enums.BackgroundAreas), areaName);
		if (ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Urf) {
			// This cast relies on each area sharing its int value with the boss fought before it, so
			// the two enums must stay in the same order.
			bossToUnlock = (Enums.BossType) area;
			isUnlocked = true;
            // SummonersRift is always open; every other area needs at least one win over its boss
            // with the current champion, unless the debug level unlock is on.
            if (bossToUnlock != Enums.BossType.None)
			{
                if (DebugData.AreLevelsUnlocked)
                {
                    isUnlocked = true;
                }
				else 
				{
	                // For example, bossToUnlock Singed and champion Blitz give the statistic
	                // "numSingedVictoriesAsBlitz".
	                string statisticName = string.Format("num{0}VictoriesAs{1}", new string[] { bossToUnlock.ToString(), ChampionManager.instance.currentBaseChampion.ToString() });
	                isUnlocked = (StatisticsManager.GetStatistic(statisticName) >= 1);
				}
            }
        } else {
			// As Urf, only SummonersRift is open and bossToUnlock is left as it was, which is the
			// default 0 on a first enable.
			isUnlocked = (area == Enums.BackgroundAreas.SummonersRift);
		}

		if (isUnlocked) {
			portrait.spriteName = string.Format("map-portrait-{0}", area.ToString().ToLower());
			text.text = Localization.Get(string.Format("{0} button", area.ToString().ToLower()));
		} else {
			// A locked button shows the portrait of the boss one value after bossToUnlock. For
			// example, if bossToUnlock is 2 as an int, the sprite is named from the BossType whose
			// value is 3, lower-cased.
			Enums.BossType lockedBoss = (Enums.BossType) ((int) bossToUnlock + 1);
			portrait.spriteName = string.Format("map-portrait-{0}", lockedBoss.ToString().ToLower());
			text.text = Localization.Get("mapscreen locked button");
		}
		
		// Subscribing here and unsubscribing in OnDisable keeps one handler per enabled period.
		// Without OnDisable, handlers would pile up across enables.
		SelectLanguageButtonBehavior.OnLanguageChange += ResetText;
	}

	void OnDisable()
	{
		SelectLanguageButtonBehavior.OnLanguageChange -= ResetText;
	}

	private void OnClick () {
		BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		
		if (isUnlocked) {
			SetupScreenSetMapButtonsBehavior.instance.SetArea(true, area);
		} else {
			messageText.text = Localization.Get("unlockpreviouslevel popup");
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
		}
	}
	
	public void SetFrameHighlighted (bool highlighted = true) {
		// Produces "map-frame-highlighted" when highlighted and "map-frame" otherwise.
		frame.spriteName = string.Format("map-frame{0}", new string[] { (highlighted) ? "-highlighted" : string.Empty });
	}
	
	/// <summary>
	/// Only the label is re-localised on a language change. The portrait and isUnlocked stay as
	/// computed in OnEnable.
	/// </summary>
	private void ResetText()
	{
		if (isUnlocked) {
			text.text = Localization.Get(string.Format("{0} button", new string[] { area.ToString().ToLower() }));
		} else {
			text.text = Localization.Get("mapscreen locked button");
		}
	}
}
