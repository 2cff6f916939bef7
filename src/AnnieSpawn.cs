/*
 * After the inherited delay runs out, spawns one pooled Annie just right of the current lane's x
 * position, attaches a pooled Tibbers to her as a child at a fixed local offset, and turns on both
 * animation controllers, then disables itself so the spawn happens once per enabling. Both pools
 * are looked up lazily on enable, and the tick is registered with the soft-pause dispatcher only
 * while enabled.
 */
using UnityEngine;

public class AnnieSpawn : SpawnBehavior
{

	private GameObjectPool tibbersPool;	

	private void OnEnable()
	{
		if(pool == null)
			pool = PrefabManager.instance.ObjectPool("annie");

		if(tibbersPool == null)
			tibbersPool = PrefabManager.instance.ObjectPool("tibbers");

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
				GameObject annie = pool.Spawn(new Vector3(lane.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, 3f));
				annie.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
				// Switching the lane mover off and then on makes its enable logic run again with
				// the new lane, which setting enabled to true alone would not do on a reused
				// pooled object that is already enabled.
				annie.GetComponent<MoveToLaneBehavior>().enabled = false;
				annie.GetComponent<MoveToLaneBehavior>().enabled = true;
				annie.GetComponent<RunAlongTrackBehavior>().enabled = true;
			
				GameObject tibbers = tibbersPool.Spawn();
				tibbers.transform.parent = annie.transform;
				tibbers.transform.localPosition = new Vector3(0.1561325f, 0.1126422f, 0.03f);

				AnnieAnimationController.instance.enabled = true;
				TibbersAnimationController.instance.enabled = true;
			}

			isSpawning = false;
			enabled = false;
		}
	}
}
