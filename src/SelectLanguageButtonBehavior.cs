/*
 * Button inside one language entry whose parent object's name is the language key. Awake labels
 * the entry from that key, OnEnable styles the button as selected when it matches the current
 * language, and a click stores the language, refreshes every UILabelFontSwitch, raises
 * OnLanguageChange and closes the secondary popup.
 */
using UnityEngine;

public class SelectLanguageButtonBehavior : MonoBehaviour {

	public delegate void EventHandler();
	public static event EventHandler OnLanguageChange;
	
	private Transform myTransform;
	private UIButton button;
	private UILabel text;

	void Awake () 
	{
		myTransform = transform;
		button = GetComponent<UIButton>();
		text = myTransform.parent.Find("text").GetComponent<UILabel>();
		text.text = Localization.Get(myTransform.parent.name);
	}

	void OnEnable()
	{
		bool isSelected = Localization.language == myTransform.parent.name;

		// The current language gets the "buy" sprite set and white text; every other entry gets
		// the "ok" sprites and a dark brown label.
		button.normalSprite = string.Format("button-{0}-defult", !isSelected ? "ok" : "buy");
		button.hoverSprite = string.Format("button-{0}-selected", !isSelected ? "ok" : "buy");
		button.pressedSprite = string.Format("button-{0}-depressed", !isSelected ? "ok" : "buy");
		button.disabledSprite = string.Format("button-{0}-defult", !isSelected ? "ok" : "buy");
		text.color = !isSelected ? new Color(0.255f, 0.165f, 0.086f) : Color.white;
	}

	private void OnPress(bool down)
	{
		if(down)
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND, 1.0f);
		}
	}

	private void OnClick()
	{
		OptionsManager.language = myTransform.parent.name;

		foreach(UILabelFontSwitch fontSwitch in GameObject.FindObjectsOfType<UILabelFontSwitch>())
		{
			fontSwitch.DoLocalizationCheck();
		}

		if(OnLanguageChange != null)
		{
			OnLanguageChange();
		}

		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}
}
