/*
 * After the delay, spawns one pooled Lissandra 0.25 units plus the aspect-ratio offset right of
 * the current lane's x. It assigns the lane, restarts lane and track movement, and leaves only her
 * entrance behaviour active before disabling itself, so the spawn happens once per enabling.
 */
using UnityEngine;

public class LissandraSpawn : SpawnBehavior
{

	private void OnEnable()
	{
		if(pool == null)
			pool = PrefabManager.instance.ObjectPool("lissandra");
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
				GameObject lissandra = pool.Spawn(new Vector3(lane.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, 3f));
				lissandra.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
				// Toggling off and on forces the lane mover's enable logic to run again with the
				// assigned lane, even if the pooled instance already had it enabled.
				lissandra.GetComponent<MoveToLaneBehavior>().enabled = false;
				lissandra.GetComponent<MoveToLaneBehavior>().enabled = true;
				lissandra.GetComponent<RunAlongTrackBehavior>().enabled = true;

				lissandra.GetComponent<LissandraEntranceBehavior>().enabled = true;
				// Every attack, claw, summon, follow and positioning behaviour is forced off here,
				// so state left enabled by an earlier use of the pooled object cannot run during
				// the entrance.
				lissandra.GetComponent<LissandraShootingBehavior>().enabled = false;
				lissandra.GetComponent<FollowPlayerBehavior>().enabled = false;
				lissandra.GetComponent<LissandraChargeIceShotBehavior>().enabled = false;
				lissandra.GetComponent<LissandraFireIceShotBehavior>().enabled = false;
				lissandra.GetComponent<LissandraSummonPorosBehavior>().enabled = false;
				lissandra.GetComponent<LissandraMoveTowardsPlayerBehavior>().enabled = false;
				lissandra.GetComponent<LissandraBumpPlayerToMiddleBehavior>().enabled = false;
				lissandra.GetComponent<LissandraMoveAroundPlayerBehavior>().enabled = false;
				
				// The boss manager also starts disabled after spawning; nothing in this method
				// turns it back on.
				lissandra.GetComponent<LissandraBossManager>().enabled = false;

				lissandra.GetComponent<MoveToPositionRelativeToTargetBehavior>().enabled = false;

				lissandra.GetComponent<LissandraClawBehavior>().enabled = false;
				lissandra.GetComponent<LissandraFireClawBehavior>().enabled = false;
			}

			isSpawning = false;
			enabled = false;
		}
	}
}
