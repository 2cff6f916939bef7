/*
 * Moves the object along negative local x at speed on each soft update, so a negative speed moves
 * it right. It can stop at a point relative to the camera and raise HasPassedPoint. Once it passes
 * a right-hand limit beyond the camera, it goes back to the pool named after it, or is destroyed
 * if no pool exists.
 */
using UnityEngine;

public class MissileMovementBehavior : MonoBehaviour {

	public bool shouldExecuteCodeAtPoint = false;
	public float pointRelativeToCameraToExecuteCodeAt;
	public float speed;
	public bool flipOnNegative;
	public bool preservePastRight;
	
	private Transform myTransform;
	private Transform cameraTransform;
	private string baseName;
	private GameObjectPool pool;
	private float poroWidth;
	
	void Awake (){
		myTransform = transform;
		cameraTransform = Camera.main.transform;
		// The poro prefab's collider width widens the right-hand limit.
		poroWidth = PrefabManager.instance.ObjectPool("poro").GetPrefab().GetComponent<BoxCollider>().size.x;
		// Strips the "(Clone)" suffix from instantiated names so the name matches a pool key.
		baseName = gameObject.name.Replace("(Clone)", string.Empty);
		pool = PrefabManager.instance.ObjectPool(baseName);
	}
	
	void OnEnable () {
		if (flipOnNegative) {
			// The x scale takes the sign of speed; speed -3 gives a scale of -1.
			myTransform.localScale = new Vector3(Mathf.Sign(speed), 1f, 1f);
		}
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) {
		myTransform.Translate(-speed * Time.deltaTime, 0f, 0f);
		
		if (shouldExecuteCodeAtPoint) {
			// Triggers only once the object is at or left of the point, and snaps it exactly onto
			// the point.
			if (myTransform.position.x <= cameraTransform.position.x + pointRelativeToCameraToExecuteCodeAt) {
				myTransform.position = new Vector3(cameraTransform.position.x + pointRelativeToCameraToExecuteCodeAt, myTransform.position.y, myTransform.position.z);
				// With no subscriber, the object stays enabled and is snapped back onto the point
				// every frame.
				if (HasPassedPoint != null) {
					HasPassedPoint(gameObject);
					enabled = false;
				}
			}
		}
		
		if (!preservePastRight) {
			// Example: camera x 0, poroWidth 1 and distanceToAdd 0.2 give 2.7; names containing
			// iceShot or acid reach 3.45.
			float deathX = cameraTransform.position.x + 1.5f + poroWidth + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
			if (name.Contains("iceShot")) {
				deathX += 0.75f;
			}
			if (name.Contains("acid")) {
				deathX += 0.75f;
			}
			if (myTransform.position.x > deathX) {
				if (name.Contains("iceShot")) {
					// A scene-wide search by name hands the first matching particle object off to
					// delayed destruction.
					GameObject iceHitParticles = GameObject.Find("iceShotParticles(Clone)");
					if (iceHitParticles != null) {
						iceHitParticles.GetComponent<FollowTargetScript>().enabled = false;
						iceHitParticles.GetComponent<ParticleSystem>().enableEmission = false;
						iceHitParticles.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
					}
				}
				if (name.Contains("iceClaw")) {
					BPRSoundManager.instance.StopSound(Constants.instance.ICE_CLAW_MOVEMENT_SOUND, 0f);
				}
				if (pool != null) {
					pool.Unspawn(gameObject);
				} else {
					Destroy(gameObject);
				}
			}
		}
	}
	
	public delegate void EventHandler (GameObject e);
	public event EventHandler HasPassedPoint;
}
