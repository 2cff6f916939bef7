/*
 * Moves the object left to 0.15 units right of the camera. If timeToStayInRange is zero or less,
 * it then asks the boss manager for a new action at once and stops. Otherwise it holds there for
 * that long, then hands off to the move-back component with wasPunched cleared.
 */
using UnityEngine;

public class JinxMoveIntoGrabbableRangeBehavior : MonoBehaviour {

	public float movementSpeed;
	public float timeToStayInRange;
	
	private float currentTime;

	private Transform myTransform;
	private Transform cameraTransform;
	private JinxMoveBackToEdgeOfScreenBehavior moveBack;

	void Awake() {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
		moveBack = GetComponent<JinxMoveBackToEdgeOfScreenBehavior>();
	}

	void OnEnable() {
		currentTime = 0f;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		float targetXPosition = cameraTransform.position.x + 0.15f;

		if (myTransform.position.x > targetXPosition) {
			// Both values are negative, so Max picks the smaller leftward step and the object
			// stops exactly on the target.
			float newVelocityCap = Mathf.Max((-movementSpeed * Time.deltaTime), targetXPosition - myTransform.position.x);
			myTransform.Translate(newVelocityCap, 0f, 0f);
			
		}
		
		if (myTransform.position.x <= targetXPosition) {
			myTransform.position = new Vector3(targetXPosition, myTransform.position.y, myTransform.position.z);
			
			if (timeToStayInRange > 0f) {
				// currentTime is zero only on the first frame in range (given a nonzero frame
				// time), so the new action is requested once per stay.
				if (currentTime == 0f) {
					JinxBossManager.instance.SetNewAction();
				}
				
				currentTime += Time.deltaTime;
				
				if (currentTime >= timeToStayInRange) {
					moveBack.wasPunched = false;
					moveBack.enabled = true;
					enabled = false;
				}
			} else {
				JinxBossManager.instance.SetNewAction();
				enabled = false;
			}
		}
	}
}
