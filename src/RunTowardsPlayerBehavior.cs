/*
 * Moves the object along x each soft update at a speed derived from its type's on-screen time and
 * the global speed. At zero lives it uses a fixed game-over speed instead, or stands still if
 * Static. While the boss is being hit, it runs backwards facing left. Once it is 1.75 units behind
 * the camera, it leaves its lane's contents and returns to its pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RunTowardsPlayerBehavior : MonoBehaviour
{
	
	public Enums.PoroSpeed speedType;

	private Transform myTransform;
	private tk2dSprite sprite;

	public float speed;
	private float time;

	public bool shouldRemoveOffScreenRight;
	
	private void Awake()
	{
		 myTransform = transform;
	     sprite = GetComponent<tk2dSprite>();
		 speed = 0f;
	}

	private void OnEnable()
	{
		// Resetting time to zero makes the next tick look up the per-type on-screen time again.
		time = 0f;
	    SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		time = 0f;
	}
	
	private void SoftUpdate(GameObject dispatcher)
	{	
		float currentSpeed = SpeedManager.instance.currentSpeed;
		float baseSpeed = SpeedManager.instance.baseSpeed;
		
		// Zero marks that the on-screen time has not been looked up since enabling, so the switch
		// runs on the first tick.
		if(time == 0f)
		{
			switch(speedType)
			{
				case(Enums.PoroSpeed.Static):
					time = Constants.instance.STATIC_TIME_ON_SCREEN;
					break;
				case(Enums.PoroSpeed.Slow):
					time = Constants.instance.SLOW_TIME_ON_SCREEN;
					break;
				case(Enums.PoroSpeed.Medium):
					time = Constants.instance.MEDIUM_TIME_ON_SCREEN;
					break;
				case(Enums.PoroSpeed.Fast):
					time = Constants.instance.FAST_TIME_ON_SCREEN;
					break;
				case(Enums.PoroSpeed.Armor):
					time = Constants.instance.ARMORED_TIME_ON_SCREEN;
					break;
				case(Enums.PoroSpeed.Fire):
					time = Constants.instance.FIRE_TIME_ON_SCREEN;
					break;
				case(Enums.PoroSpeed.Mage):
					time = Constants.instance.MAGE_TIME_ON_SCREEN;
					break;
				default:
					break;
			}
		}
		
		// Normal case example: time 3, currentSpeed 2, baseSpeed 1 gives 3/3 × (2/1) + 2 = 4 units
		// per second; a shorter on-screen time gives a faster object.
		speed = HealthManager.instance.lives <= 0 ? speedType == Enums.PoroSpeed.Static ? 0 : Constants.instance.GAME_OVER_SPEED :
																																	3f / time * (currentSpeed / baseSpeed) + currentSpeed;
		if(BossManager.instance.bossIsBeingHit)
		{
			// This overrides every case above with a negative speed, so the object moves left by
			// more than the game-over speed plus the world speed.
			speed = -(Constants.instance.GAME_OVER_SPEED + currentSpeed);
		}
		
		myTransform.Translate(speed * Time.deltaTime, 0f, 0f);

		if(BossManager.instance.bossIsBeingHit)
		{	
			// An x scale of -1 mirrors the sprite to face its new direction of travel.
			sprite.scale = new Vector3(-1, 1, 1);
			if(myTransform.position.x <= CameraManager.instance.main.transform.position.x - 1.75f)
			{
								SpawnManager spawn = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
								spawn.laneContents.Remove(gameObject);
								// The pool key is the object's name with the "(Clone)" suffix that
								// Unity adds to instantiated copies removed, so it matches the
								// prefab's pool name.
								PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", String.Empty)).Unspawn(this.gameObject);
				
				
			}
		}
	}
}
