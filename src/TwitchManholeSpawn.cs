/*
 * After its timeToDelay countdown, places one pooled manhole object in currentLane and sets it up
 * as a static peeking figure. It then registers the object in that lane's contents and disables
 * itself. The pool is fetched on first enable, and SoftUpdate runs only while the component is
 * enabled.
 */
using UnityEngine;

public class TwitchManholeSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		if( pool == null )
		{
			this.pool = PrefabManager.instance.ObjectPool( "twitchManhole" );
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
				GameObject spawn = pool.Spawn( new Vector3( inactiveLane.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, -0.0001f ), Quaternion.identity, new Vector3(), null );
				spawn.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
				// Toggling the component off and on re-runs its enable-time setup with the newly
				// assigned lane.
				spawn.GetComponent<MoveToLaneBehavior>().enabled = false;
				spawn.GetComponent<MoveToLaneBehavior>().enabled = true;

				spawn.GetComponent<RunAwayFromPlayerBehavior>().SetType( Enums.SpecialPoroType.Static, false );
				spawn.GetComponent<RunAwayFromPlayerBehavior>().enabled = true;

				spawn.GetComponent<tk2dSpriteAnimator>().PlayFrom( "manhole_peek", 0f );
				
				LaneManager.instance.spawns[currentLane].laneContents.Add( spawn );
			}
			
			this.isSpawning = false;
			// Disabling also unsubscribes SoftUpdate through OnDisable, so the spawn fires once
			// per enable.
			this.enabled = false;
		}
	}
}
