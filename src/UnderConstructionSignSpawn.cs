/*
 * After timeToDelay runs out, places one pooled sign in currentLane and moves one of the player's
 * movement bounds to the y of the neighbouring lane. RestoreBounds puts that bound back to its
 * default and unspawns the sign, so the two work as a pair. Init lazily fetches the pool and the
 * player's BoundedMovement and serves both paths.
 */
using UnityEngine;

public class UnderConstructionSignSpawn : SpawnBehavior
{
	private BoundedMovement playerBounds;

	private GameObject sign;

	/// <summary>
	/// RestoreBounds calls this too, so it works even if the component was never enabled.
	/// </summary>
	private void Init()
	{
		if( pool == null )
		{
			this.pool = PrefabManager.instance.ObjectPool( "underConstructionSign" );
		}
	
		if( playerBounds == null )
		{
			playerBounds = ChampionManager.instance.player.GetComponent<BoundedMovement >();
		}
	}

	private void OnEnable()
	{
		Init();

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
				sign = pool.Spawn( new Vector3( inactiveLane.position.x + 0.75f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd + 0.031255f, 0f, -0.0001f ), Quaternion.identity, new Vector3(), null );
				LaneManager.instance.spawns[currentLane].laneContents.Add( sign );

				//Determine player bounds.
				if( currentLane < 3 )
				{
					playerBounds.TOP_BOUND = LaneManager.instance.lanes[currentLane + 1].transform.position.y;
				}
				else if( currentLane > 3 )
				{
					playerBounds.BOTTOM_BOUND = LaneManager.instance.lanes[currentLane - 1].transform.position.y;
				}
			}
			
			this.isSpawning = false;
			this.enabled = false;
		}
	}

	public void RestoreBounds()
	{
		Init();
	
		if( currentLane < 3 )
		{
			playerBounds.TOP_BOUND = playerBounds.DEFAULT_TOP_BOUND;
		}
		if( currentLane > 3 )
		{
			playerBounds.BOTTOM_BOUND = playerBounds.DEFAULT_BOTTOM_BOUND;
		}

		if( sign != null )
		{
			LaneManager.instance.spawns[currentLane].laneContents.Remove( sign );
			pool.Unspawn( sign );
		}
		sign = null;
	}
}
