using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gangplank's cannon barrage: a marker shows where each cannonball will land in a lane ahead of
/// the player, the cannonball falls onto it and blows a hole in the deck, out of which a fish leaps.
/// Once every cannonball has landed the boss manager picks the next action.
/// </summary>
public class GangplankCannonBarrageBehavior : MonoBehaviour
{
	public int numCannonballs;
	public float distanceAheadOfCamera;
	public float distanceBetweenCannonballs;
	public float dropHeight;
	public float fallSpeed;

	private Transform cameraTransform;
	private GameObjectPool markerPool;
	private GameObjectPool cannonballPool;
	private GameObjectPool holePool;
	private GameObjectPool explosionPool;
	private GameObjectPool fishPool;

	private List<Transform> markers = new List<Transform>();
	private List<Transform> cannonballs = new List<Transform>();

	void Awake()
	{
		cameraTransform = Camera.main.transform;
		markerPool = PrefabManager.instance.ObjectPool("cannonballMarker");
		cannonballPool = PrefabManager.instance.ObjectPool("cannonball");
		holePool = PrefabManager.instance.ObjectPool("hole");
		explosionPool = PrefabManager.instance.ObjectPool("cannonballExplosion");
		fishPool = PrefabManager.instance.ObjectPool("cannonballFish");
	}

	void OnEnable()
	{
		GangplankAnimationController.instance.PlayCannonBarrageAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_CANNON_BARRAGE_SOUND);

		markers.Clear();
		cannonballs.Clear();
		for (int i = 0; i < numCannonballs; i++)
		{
			// Each cannonball lands in a random playable lane, one further ahead than the last;
			// the landing spots stay where they are while the player runs up to them.
			Transform lane = LaneManager.instance.lanes[Random.Range(1, 6)].transform;
			Vector3 landing = new Vector3(cameraTransform.position.x + distanceAheadOfCamera + i * distanceBetweenCannonballs + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, lane.position.y, lane.position.z);
			markers.Add(markerPool.Spawn(landing).transform);
			cannonballs.Add(cannonballPool.Spawn(landing + new Vector3(0f, dropHeight, 0f)).transform);
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		for (int i = cannonballs.Count - 1; i >= 0; i--)
		{
			Transform cannonball = cannonballs[i];
			Vector3 landing = markers[i].position;
			cannonball.position = Vector3.MoveTowards(cannonball.position, landing, fallSpeed * Time.deltaTime);
			// MoveTowards returns the target itself once it is within one step.
			if (cannonball.position == landing)
			{
				cannonballPool.Unspawn(cannonball.gameObject);
				markerPool.Unspawn(markers[i].gameObject);
				cannonballs.RemoveAt(i);
				markers.RemoveAt(i);

				holePool.Spawn(landing);
				explosionPool.Spawn(landing).GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
				fishPool.Spawn(landing).GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			}
		}

		if (cannonballs.Count == 0)
		{
			enabled = false;
			GangplankBossManager.instance.SetNewAction();
		}
	}
}
