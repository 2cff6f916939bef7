using UnityEngine;

/// <summary>
/// Moves the object along x at the track speed scaled by its own local time scale.
/// </summary>
public class RunAlongTrackBehavior : MonoBehaviour {		//this object belongs to the spawned stuff that interacts with the player

	public bool keepRunningOnGameOver;			//if true, will move forward during the game over period

	private Transform myTransform;
	private LocalTimeScale localTimeScale;
	
	public bool followCamera;		//if true, uses the local time scale of the camera target
	public float individualFactor = 1.0f;			//the object's speed multiplier before local time scale
	
	void Awake() {
		myTransform = transform;

		if(followCamera == false) {
			// Taken from the topmost parent, which must have a LocalTimeScale, or from the camera
			// target when followCamera is set.
			localTimeScale = myTransform.FindUppermostParent().GetComponent<LocalTimeScale>();
		}
		else {
			localTimeScale = CameraManager.instance.cameraTarget.GetComponent<LocalTimeScale> ();
		}
	}
	
	void OnEnable() {
		// Runs in the initial soft update phase, ahead of the phases used by the other movers.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.InitialSoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.InitialSoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		float speed = SpeedManager.instance.currentSpeed * individualFactor;
		// During game over a fixed speed replaces the track speed and ignores individualFactor.
		if(keepRunningOnGameOver && EndGameBehavior.instance.gameIsOver) {
			speed = Constants.instance.GAME_OVER_SPEED;
		}
		
		Vector3 position = myTransform.position;
		position.x += speed * TimeManager.DeltaTimeForObject(localTimeScale);
		myTransform.position = position;
	}
	
}
