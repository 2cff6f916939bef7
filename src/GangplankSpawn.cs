/*
 * After the delay, takes one Gangplank from its pool, placed 2 units plus the aspect-ratio offset
 * left of the main camera at height 1 and depth -0.5. It then starts the object running along the
 * track and disables itself. Unlike the lane spawners, it assigns no lane.
 */
using UnityEngine;

public class GangplankSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		if(pool == null)
			pool = PrefabManager.instance.ObjectPool("gangplank");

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
				GameObject gangplank = pool.Spawn(new Vector3(Camera.main.transform.position.x - 2.0f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 1f, -0.5f));
	            gangplank.GetComponent<RunAlongTrackBehavior>().enabled = true;
			}

			isSpawning = false;
			enabled = false;
		}
	}
}
