/*
 * After the delay, spawns one pooled Jinx 2 units plus the aspect-ratio offset left of the main
 * camera, assigns the current lane, restarts her lane and track movement and then disables itself,
 * so one spawn happens per enabling.
 */
using UnityEngine;

public class JinxSpawn : SpawnBehavior
{

	private void OnEnable()
	{
		if(pool == null)
			pool = PrefabManager.instance.ObjectPool("jinx");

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
			 maxSpawns = 1;
                 for(int i = 0; i < maxSpawns; i++)
                 {
                      GameObject spawn = pool.Spawn(new Vector3(Camera.main.transform.position.x - 2.0f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, 3f));

                      spawn.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
                      // Disabling and re-enabling the lane mover reruns its enable logic with the
                      // newly assigned lane, even when the pooled object already had it enabled.
                      spawn.GetComponent<MoveToLaneBehavior>().enabled = false;
                      spawn.GetComponent<MoveToLaneBehavior>().enabled = true;
                      spawn.GetComponent<RunAlongTrackBehavior>().enabled = true;

                      // Only the entrance behaviour is left on. The attack, follow and
                      // move-towards behaviours and the boss manager are explicitly switched off,
                      // so any left enabled on a reused pooled object are reset before the
                      // entrance starts.
                      spawn.GetComponent<JinxEntranceBehavior>().enabled = true;
                      spawn.GetComponent<JinxShootingBehavior>().enabled = false;
                      spawn.GetComponent<FollowPlayerBehavior>().enabled = false;
                      spawn.GetComponent<JinxChargeGunBehavior>().enabled = false;
                      spawn.GetComponent<JinxFireMissileBehavior>().enabled = false;
                      spawn.GetComponent<JinxTossChomperBehavior>().enabled = false;
                      spawn.GetComponent<JinxSummonPorosBehavior>().enabled = false;
					  spawn.GetComponent<JinxMoveTowardsPlayerBehavior>().enabled = false;

					  spawn.GetComponent<JinxBossManager>().enabled = false;
                 }

			isSpawning = false;
			enabled = false;
		}
	}
}
