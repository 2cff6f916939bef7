/*
 * After timeToDelay runs out, spawns one pooled velkoz object ahead of the camera and assigns
 * currentLane to its lane movement. It starts its track running, enables the VelKoz animation
 * controller and disables itself.
 */
using UnityEngine;

public class VelKozSpawn : SpawnBehavior
{
	private Transform cameraTransform;
	
	private void Awake()
	{
		// Cached in Awake because the spawn x follows the camera rather than a lane transform.
		cameraTransform = Camera.main.transform;
	}

	private void OnEnable()
	{
		if( pool == null )
		{
			this.pool = PrefabManager.instance.ObjectPool( "velkoz" );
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

			this.maxSpawns = 1;
			
			for( int i = 0; i < maxSpawns; i++ )
			{
				// Unlike the other spawns here, x is the camera's x plus 0.9 and does not depend
				// on the lane position or distanceToAdd.
				GameObject spawn = pool.Spawn( new Vector3( cameraTransform.position.x + 0.9f, 0f, 3f ), Quaternion.identity, new Vector3(), null );

				MoveToLaneBehavior moveToLaneBehavior = spawn.GetComponent<MoveToLaneBehavior>();
				moveToLaneBehavior.currentLane = currentLane;
				moveToLaneBehavior.enabled = false;
				moveToLaneBehavior.enabled = true;
				spawn.GetComponent<RunAlongTrackBehavior>().enabled = true;

				VelKozAnimationController.instance.enabled = true;
			}
			
			this.isSpawning = false;
			this.enabled = false;
		}
	}
}
