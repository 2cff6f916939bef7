using UnityEngine;

public class LegalPanelBehavior : MonoBehaviour {
	public void OnPrivacyPolicyButtonClick() {
        string url = GetLocalizedURL();

#if UNITY_WEBPLAYER
		OpenWebURL( url );
#elif UNITY_IOS
		OpenIOSURL( url );
#elif UNITY_ANDROID
		OpenAndroidURL( url );
#else
		OpenStandaloneURL( url );
#endif
	}

	private string GetLocalizedURL() {
		return Localization.Get( "privacy policy url" );
	}

	private void OpenStandaloneURL( string url ) {
		Application.OpenURL( url );
	}

	private void OpenWebURL( string url ) {
		string command = string.Format( "window.open(\"{0}\")", url );
		Application.ExternalEval( command );
	}

	private void OpenIOSURL( string url ) {
		OpenStandaloneURL( url );
	}

	private void OpenAndroidURL( string url ) {
		OpenStandaloneURL( url );
	}

	public void OnCloseClick() {
		PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.None;
	}
}
