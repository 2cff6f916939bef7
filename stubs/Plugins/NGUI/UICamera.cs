// Replaces NGUI's UICamera: the UI camera, and Notify, which sends a UI event (OnClick, OnPress...)
// to a GameObject's components. The host and the tests press UI objects through Notify.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// The camera of the first UICamera in the scene.
	/// </summary>
	public static Camera mainCamera
	{
		get
		{
			UICamera uiCamera = FindObjectOfType<UICamera>();
			return uiCamera != null ? uiCamera.GetComponent<Camera>() : null;
		}
	}

	/// <summary>
	/// Sends funcName (with obj, when given) to every component of go, as a touch on it would:
	/// only an active object whose collider, if it has one, is enabled receives it.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
