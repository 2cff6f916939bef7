/*
 * Once the delay has elapsed and the game manager holds a Baron Nashor object, reuses that object
 * instead of a pool. It assigns the current lane, restarts lane and track movement, places it 2
 * units behind the player's x, enables its entrance behaviour and disables itself. While the Baron
 * is null, the timer keeps running below zero and the check repeats every soft update.
 */
using UnityEngine;

public class BaronNasherSpawn : SpawnBehavior
{
	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		timeToDelay -= Time.deltaTime;

		if(timeToDelay <= 0f && GameManager.instance.baronNashor != null && !isSpawning)
		{	
	       isSpawning = true;
	       maxSpawns = 1;
	       for(int i = 0; i < maxSpawns; i++)
	       {
	             GameObject baron = GameManager.instance.baronNashor;
	             baron.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
	             baron.GetComponent<MoveToLaneBehavior>().enabled = false;
	             baron.GetComponent<MoveToLaneBehavior>().enabled = true;
	             baron.GetComponent<RunAlongTrackBehavior>().enabled = true;
	             baron.transform.position = new Vector3(ChampionManager.instance.playerTransform.position.x - 2.0f, -0.075f, 3f);
	             baron.GetComponent<BaronNasherEntranceBehavior>().enabled = true;
	       }
			
	       isSpawning = false;
	       enabled = false;
		}
	}
}
