/*
 * Infinite-mode button on the title screen. Init locks it until the game has been beaten once,
 * unless debug mode or the public DEBUG_UNLOCKED flag overrides that, and sets the button's
 * sprites and colours to match. A locked click shows a message. An unlocked click sets the shared
 * starting-game state for infinite mode and changes to the setup screen. Unlike the leaderboards
 * button, Init has no title-screen check, and ResetDataButtonBehavior calls it directly after a
 * wipe.
 */
using UnityEngine;

public class TitleScreenInfiniteModeButtonBehavior : MonoBehaviour {
	private UIButton button;

	private UILabel confirmMessageText;

	public bool locked;

	public bool DEBUG_UNLOCKED = false;
	void Awake() {
		Init();
	}
	
	private void OnLevelWasLoaded (int index) {
		Init();
	}
	
	public void Init() {
		button = GetComponent<UIButton>();
		
		confirmMessageText = PopupCollection.instance.confirmMessagePopup.transform.FindChild("text").GetComponent<UILabel>();

		// Locked until numTimesGameBeaten is at least 1; zero plays keeps it locked.
		locked = (StatisticsManager.numTimesGameBeaten < 1);

		if (SeltenorSetting.isDebugMode) {
			DEBUG_UNLOCKED = true;
		}
		Debug.Log($"DEBUG_UNLOCKED:{DEBUG_UNLOCKED}");
		if (DEBUG_UNLOCKED) {
			locked = false;
		}
		if (!locked) {
			button.defaultColor = button.hover = button.pressed = button.disabledColor = Color.white;
			button.normalSprite = "button-titlescreen-large-defult";
			button.hoverSprite = "button-titlescreen-large-selected";
			button.pressedSprite = "button-titlescreen-large-depressed";
			button.disabledSprite = "button-titlescreen-large-depressed";
		} else {
			// Locked state: every button colour is white at half alpha and every sprite is the
			// disabled one.
			button.defaultColor = button.hover = button.pressed = button.disabledColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			button.normalSprite = button.hoverSprite = button.pressedSprite = button.disabledSprite = "button-titlescreen-large-disabled";
		}
		
		GetComponent<UISprite>().spriteName = button.normalSprite;
		
		button.UpdateColor(true);
	}
	
	private void OnPress (bool down) {
		if (down) {
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	private void OnClick () {
		if (locked) {
			confirmMessageText.text = Localization.Get("complete story mode");
			PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ConfirmMessage;
		} else {
			// Infinite runs always start in SummonersRift with Jinx as the next boss and no boss
			// summoned at the start.
			StartingGameInfoManager.startingBackground = Enums.BackgroundAreas.SummonersRift;
			StartingGameInfoManager.startingNextBoss = Enums.BossType.Jinx;
			StartingGameInfoManager.startingSummonBoss = false;
			StartingGameInfoManager.isInfiniteMode = true;
			
			// The two true flags are passed as given to ChangeScreen.
			ScreenManager.instance.ChangeScreen(Constants.instance.SETUP_SCREEN_INDEX, true, true);
		}
	}
}
