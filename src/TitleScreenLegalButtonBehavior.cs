/*
 * Button that opens the legal panel as the secondary popup.
 */
using UnityEngine;

public class TitleScreenLegalButtonBehavior : MonoBehaviour {
	private void OnClick () {
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.LegalPanel;
	}
}
