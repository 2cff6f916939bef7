/*
 * Grows a sign's tiled middle section in steps as the sign moves left relative to the camera. Each
 * change of length also moves the back piece to stay past the end of the middle.
 */
using UnityEngine;
using Enums;

public class UnderConstructionSignBehavior : MonoBehaviour {
	private float _length;
	private Transform myTransform;
	private Transform middle;
	private Transform back;

	private tk2dTiledSprite middleSprite;

	private Camera mainCamera;
	private Transform cameraTransform;

	private float lastXValue;
	private float diffThreshold;
	private float currentDiffSum;

	public float length {
		get { return _length; }
		set {
			_length = value;
			// The clamp keeps the sprite width above zero, and the back piece sits twice the
			// converted length past the middle.
			float length = Mathf.Max(0.0001f, _length);
			middleSprite.dimensions = new Vector2(length + 0.25f, middleSprite.dimensions.y);
			back.localPosition = new Vector3(middle.localPosition.x + PixelPerfect.ToUnityUnits(length, mainCamera) * 2, back.localPosition.y, back.localPosition.z);
		}
	}

	void Awake () {
		myTransform = transform;
		middle = myTransform.Find("middle");
		back = myTransform.Find("back");

		middleSprite = middle.GetComponent<tk2dTiledSprite>();

		diffThreshold = 320f;
		mainCamera = Camera.main;
		cameraTransform = mainCamera.transform;
	}

	void OnEnable() {
		length = 0f;
		lastXValue = myTransform.position.x - cameraTransform.position.x;

		SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		Vector3 myPosition = myTransform.position;
		float currentX = myPosition.x - cameraTransform.position.x;
		float diffInX = lastXValue - currentX;
		// Half the pixel distance moved left relative to the camera is accumulated, and at most
		// one 320-pixel step is added per tick. For example, moving 4 pixels per tick adds 2,
		// which gives one step every 160 ticks.
		currentDiffSum += PixelPerfect.ToPixels(diffInX, mainCamera) / 2f;
		if (currentDiffSum >= diffThreshold) {
			length += diffThreshold;
			currentDiffSum -= diffThreshold;
		}
		lastXValue = currentX;
	}
}
