/*
 * After its timeToDelay countdown, spawns one pooled twitch object at an offset from currentLane.
 * It points the object's lane movement at that lane and starts its track running. It then switches
 * on the Twitch animation controller and boss manager and disables itself.
 */
using UnityEngine;

public class TwitchSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		if( pool == null )
		{
			this.pool = PrefabManager.instance.ObjectPool( "twitch" );
			// The returned pool is discarded; this lookup runs only once, alongside the first
			// twitch pool lookup.
			PrefabManager.instance.ObjectPool( "deadlyVenomEffect" );
		}

		SoftPauseScript.instance.AddToHandler( Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler( SoftUpdate ) );
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}
	
	private void SoftUpdate( GameObject dispatcher )
	{
		timeToDelay -= Time.deltaTime;
		if( timeToDelay <= 0 && !isSpawning )
		{
			isSpawning = true;
			
			Transform inactiveLane = LaneManager.instance.lanes[ currentLane ].transform;
			this.maxSpawns = 1;
			
			for( int i = 0; i < maxSpawns; i++ )
			{
				// The x position is the lane's x plus 0.25 and the camera's distanceToAdd; y and z
				// are fixed values, not taken from the lane.
				GameObject spawn = pool.Spawn( new Vector3( inactiveLane.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0.525f, 3f ), Quaternion.identity, new Vector3(), null );
				MoveToLaneBehavior moveToLaneBehavior = spawn.GetComponent<MoveToLaneBehavior>();
				moveToLaneBehavior.currentLane = currentLane;
				moveToLaneBehavior.enabled = false;
				moveToLaneBehavior.enabled = true;
				spawn.GetComponent<RunAlongTrackBehavior>().enabled = true;

				TwitchAnimationController.instance.enabled = true;

				TwitchBossManager.instance.enabled = true;
			}
			
			this.isSpawning = false;
			this.enabled = false;
		}
	}
}
