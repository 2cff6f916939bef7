/*
 * Slides the object right toward a point 0.9 units right of the camera, using the drift speed or
 * the post-hit speed depending on wasPunched. Once there it pins the object to that point and
 * disables itself. Disabling clears the boss manager's isBeingHit flag and, after a punch, picks
 * the next action.
 */
using UnityEngine;

public class JinxMoveBackToEdgeOfScreenBehavior : MonoBehaviour {

	public float driftSpeed;
	public float postHitSpeed;
	[HideInInspector] public bool wasPunched;

	private Transform myTransform;
	private Transform cameraTransform;

	void Awake() {
		myTransform = transform;
		cameraTransform = CameraManager.instance.main.transform;
	}

	void OnEnable() {
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (JinxBossManager.instance != null) {
			if (wasPunched) {
				JinxBossManager.instance.SetNewAction();
			}
			
			JinxBossManager.instance.isBeingHit = false;
		}
	}

	void SoftUpdate(GameObject dispatcher) {
		float targetXPosition = cameraTransform.position.x + 0.9f;
		
		if (myTransform.position.x < targetXPosition) {
			float speedToUse = !wasPunched ? driftSpeed : postHitSpeed;
			// The step is capped at the remaining gap, so the object never passes the target.
			float newVelocityCap = Mathf.Min((speedToUse * Time.deltaTime), targetXPosition - myTransform.position.x);
			myTransform.Translate(newVelocityCap, 0f, 0f);
			
		}
		
		if (myTransform.position.x >= targetXPosition) {
			myTransform.position = new Vector3(targetXPosition, myTransform.position.y, myTransform.position.z);
			enabled = false;
		}
	}
}
