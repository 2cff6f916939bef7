/*
 * After timeToDelay runs out, spawns one pooled veigar object offset from currentLane and sets its
 * lane and track movement running. It enables the Veigar animation controller and the boss title
 * card, then disables itself so it fires once per enable.
 */
using UnityEngine;

public class VeigarSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		if( pool == null )
		{
			this.pool = PrefabManager.instance.ObjectPool( "veigar" );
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
				GameObject spawn = pool.Spawn( new Vector3( inactiveLane.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0.525f, 3f ), Quaternion.identity, new Vector3(), null );
				MoveToLaneBehavior moveToLaneBehavior = spawn.GetComponent<MoveToLaneBehavior>();
				moveToLaneBehavior.currentLane = currentLane;
				moveToLaneBehavior.enabled = false;
				// Turning it off and on re-runs the movement component's enable-time setup with
				// the newly assigned lane.
				moveToLaneBehavior.enabled = true;
				spawn.GetComponent<RunAlongTrackBehavior>().enabled = true;

				VeigarAnimationController.instance.enabled = true;
			}
			// The card is found by object name on each trigger, outside the loop, so it is enabled
			// once per spawn.
			GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>().enabled = true;
			
			this.isSpawning = false;
			this.enabled = false;
		}
	}
}
