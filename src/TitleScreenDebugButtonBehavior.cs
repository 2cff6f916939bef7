/*
 * Button that opens the debug panel as the main popup, not a secondary one.
 */
using UnityEngine;

public class TitleScreenDebugButtonBehavior : MonoBehaviour {
	private void OnClick () {
		PopupManager.instance.currentPopup = Enums.PopupType.DebugPanel;
	}
}
