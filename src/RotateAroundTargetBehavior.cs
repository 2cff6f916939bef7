using UnityEngine;

/// <summary>
/// Orbits target in the plane normal to the chosen axis, leaving the coordinate on that axis
/// unchanged.
/// </summary>
public class RotateAroundTargetBehavior : MonoBehaviour {						//rotate around target with respect to time, radius, and selected axis

	public enum Axis { X, Y, Z };

	public Transform target;
	public float radius;
	public float timeToCompleteCircle;
	public Axis axis;
	public bool rotateClockwise;						//clockwise = backward motion; if false, rotates around target forward / counter-clockwise

	private Transform myTransform;
	private float currentAngle;
	private float angleSpeed;

	void Awake() {
		myTransform = transform;
	}
	
	void OnEnable() {
		switch(axis) {
		case Axis.X:
			// Angle is taken from the current offset, so the orbit starts where the object already
			// is rather than snapping to angle zero.
			currentAngle = Mathf.Atan2 (myTransform.position.z - target.position.z, myTransform.position.y - target.position.y);	//an angle that can be used to find radius
			break;
		case Axis.Y:
			currentAngle = Mathf.Atan2 (myTransform.position.z - target.position.z, myTransform.position.x - target.position.x);	//an angle that can be used to find radius
			break;
		case Axis.Z:
			currentAngle = Mathf.Atan2 (myTransform.position.y - target.position.y, myTransform.position.x - target.position.x);	//an angle that can be used to find radius
			break;
		}
		
		// Radians per second; a timeToCompleteCircle of 4 gives about 1.57. Zero gives an infinite
		// speed.
		angleSpeed = 2.0f * Mathf.PI / timeToCompleteCircle;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		float rad_x = radius * Mathf.Cos (currentAngle);
		float rad_y = radius * Mathf.Sin (currentAngle);
		
		switch(axis) {
		case Axis.X:
			// The object is placed at radius from the target, not at its original distance, so a
			// mismatched radius jumps it on the first frame.
			myTransform.position = new Vector3(myTransform.position.x, target.position.y + rad_x, target.position.z + rad_y);
			break;
		case Axis.Y:
			myTransform.position = new Vector3(target.position.x + rad_x, myTransform.position.y, target.position.z + rad_y);
			break;
		case Axis.Z:
			myTransform.position = new Vector3(target.position.x + rad_x, target.position.y + rad_y, myTransform.position.z);
			break;
		}
		
		if(!rotateClockwise) {
			currentAngle += angleSpeed * Time.deltaTime;
			// Wrapping keeps the angle within about one turn so it does not grow without limit.
			if(currentAngle > 2.0f * Mathf.PI) {
				currentAngle -= 2.0f * Mathf.PI;
			}
		}
		else {
			currentAngle -= angleSpeed * Time.deltaTime;
			if(currentAngle < -1.0f * Mathf.PI) {
				currentAngle += 2.0f * Mathf.PI;
			}
		}
	}
}
