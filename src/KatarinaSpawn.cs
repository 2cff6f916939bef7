/*
 * After the delay, spawns one pooled Katarina 0.25 units plus the aspect-ratio offset right of the
 * current lane's x, at height 0.525. It assigns the lane, restarts lane and track movement,
 * enables the Katarina animation controller and disables itself.
 */
using UnityEngine;

public class KatarinaSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		if(pool == null)
			pool = PrefabManager.instance.ObjectPool("katarina");

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		timeToDelay -= Time.deltaTime;

		if(timeToDelay <= 0f && !isSpawning)
		{
			isSpawning = true;
			Transform lane = LaneManager.instance.lanes[currentLane].transform;
			maxSpawns = 1;
			for(int i = 0; i < maxSpawns; i++)
			{
				GameObject katarina = pool.Spawn(new Vector3(lane.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0.525f, 3f));
				MoveToLaneBehavior move = katarina.GetComponent<MoveToLaneBehavior>();
				move.currentLane = currentLane;
				// The off-then-on toggle makes the mover's enable logic rerun for the new lane on
				// a reused object.
				move.enabled = false;
				move.enabled = true;
				katarina.GetComponent<RunAlongTrackBehavior>().enabled = true;

				KatarinaAnimationController.instance.enabled = true;
			}

			isSpawning = false;
			enabled = false;
		}
	}
}
