/*
 * Carries a spawned chomper, collider off, toward its lane's y and z at 1.45 units ahead of the
 * camera x. When its y equals the lane's, the collider and z adjustment turn on, and this movement
 * and the run behavior stop.
 */
using UnityEngine;

public class TossedChomperMovementBehavior : MonoBehaviour {
	public int lane;
	public float speed;

	private Transform myTransform, cameraTransform;
	private RunAlongTrackBehavior run;
	private BoxCollider box;
	private AdjustZPositionBasedOnYPosition adjustZ;

	void Awake () {
		myTransform = transform;
		cameraTransform = Camera.main.transform;
		run = GetComponent<RunAlongTrackBehavior>();
		box = GetComponent<BoxCollider>();
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
	}

	void OnEnable () {
		box.enabled = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject e) {
		Vector3 destination = LaneManager.instance.lanes[lane].transform.position;
		myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(cameraTransform.position.x + 1.45f, destination.y, destination.z), speed * Time.deltaTime);
		if (myTransform.position.y == destination.y) {
			box.enabled = true;
			enabled = false;
			run.enabled = false;
			adjustZ.enabled = true;
		}
	}
}
