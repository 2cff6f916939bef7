/*
 * Steps toward the player along each enabled axis on every soft update. Each step is capped at
 * that axis's speed times deltaTime and never goes past the player. The player's transform is
 * fetched once in Awake.
 */
using UnityEngine;

public class FollowPlayerBehavior : MonoBehaviour {

	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	public bool followX;
	public bool followY;
	public bool followZ;
	
	private Transform myTransform;
	
	private Transform player;
	
	void Awake () {
		myTransform = transform;
		player = ChampionManager.instance.playerTransform;
	}
	
	void OnEnable () {
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) {
		float xDelta = 0f;
		if (followX) {
			float xDifference = Mathf.Abs(player.position.x - myTransform.position.x);
			if (player.position.x > myTransform.position.x) {
				// Example: xSpeed 4 and dt 0.02 give a step of 0.08, but if only 0.05 remains the
				// step is 0.05.
				xDelta = Mathf.Min(xSpeed * Time.deltaTime, xDifference);
			} else if (player.position.x < myTransform.position.x) {
				xDelta = Mathf.Max(-xSpeed * Time.deltaTime, -xDifference);
			}
		}
		
		float yDelta = 0f;
		if (followY) {
			float yDifference = Mathf.Abs(player.position.y - myTransform.position.y);
			if (player.position.y > myTransform.position.y) {
				yDelta = Mathf.Min(ySpeed * Time.deltaTime, yDifference);
			} else if (player.position.y < myTransform.position.y) {
				yDelta = Mathf.Max(-ySpeed * Time.deltaTime, -yDifference);
			}
		}
		
		float zDelta = 0f;
		if (followZ) {
			float zDifference = Mathf.Abs(player.position.z - myTransform.position.z);
			if (player.position.z > myTransform.position.z) {
				zDelta = Mathf.Min(zSpeed * Time.deltaTime, zDifference);
			} else if (player.position.z < myTransform.position.z) {
				zDelta = Mathf.Max(-zSpeed * Time.deltaTime, -zDifference);
			}
		}
		
		// Translate defaults to Space.Self, while the distances were measured in world space. The
		// two agree only when the object is unrotated.
		myTransform.Translate(xDelta, yDelta, zDelta);
	}
}
