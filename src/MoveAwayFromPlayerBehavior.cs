/*
 * Moves vertically toward whichever of the player's bounds is farther from the player, at speed
 * units per second. It chooses again every timeToCheckDestination seconds, using bounds read from
 * the player's BoundedMovement.
 */
using UnityEngine;

public class MoveAwayFromPlayerBehavior : MonoBehaviour {

	public float speed;
	public float timeToCheckDestination;
	public float randomThreshold;
	
	private Transform myTransform;
	private Transform player;
	private float top;
	private float bottom;
	private float destination;
	private float currentTime;

	void Awake () {
		myTransform = transform;
		player = ChampionManager.instance.playerTransform;
		BoundedMovement playerMovement = player.GetComponent<BoundedMovement>();
		// Copied once in Awake, so later changes to the player's bounds are not seen.
		top = playerMovement.TOP_BOUND;
		bottom = playerMovement.BOTTOM_BOUND;
	}
	
	void OnEnable () {
		// destination stays 0 until the first check, so the object first heads toward y 0.
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) {
		currentTime += Time.deltaTime;
		
		if (currentTime >= timeToCheckDestination) {
			currentTime = 0f;
			CalculateDestination();
		}
		
		myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(myTransform.position.x, destination, myTransform.position.z), speed * Time.deltaTime);
	}
	
	private void CalculateDestination () {
		float distanceToTop = Mathf.Abs(top - player.position.y);
		float distanceToBottom = Mathf.Abs(player.position.y - bottom);
		
		// Example: top 2, bottom -2 and player 0.3 give distances 1.7 and 2.3. A threshold of 1
		// picks at random; a threshold of 0.5 picks bottom.
		if (Mathf.Abs(distanceToTop - distanceToBottom) <= randomThreshold) {
			// The integer Random.Range(0, 2) yields 0 or 1, so each bound has an even chance.
			destination = Random.Range(0, 2) >= 1 ? bottom : top;
		} else if (distanceToTop > distanceToBottom) {
			destination = top;
		} else {
			destination = bottom;
		}
	}
}
