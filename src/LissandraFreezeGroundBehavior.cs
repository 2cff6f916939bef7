/*
 * Starts the ice attack: it plays the summoning animation, marks the player's ground as frozen,
 * and after timeToWaitAfterFreezing asks the boss manager for the next action and disables itself.
 */
using UnityEngine;

public class LissandraFreezeGroundBehavior : MonoBehaviour
{	
    private float currentTime;
    public float timeToWaitAfterFreezing;
	
    private PlayerMovementBehavior playerMovement;

    // Functions
    private void Awake()
    {					
		this.playerMovement = ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>();
    }
	
	private void OnEnable ()
	{
		this.currentTime = 0f;
		LissandraAnimationController.instance.PlaySummoningIceAnimation();		
		// Nothing in this class clears groundIsFrozen, so the flag stays set after the component
		// disables.
		this.playerMovement.groundIsFrozen = true;		
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
	}

	private void OnDisable ()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        this.currentTime += Time.deltaTime;
        if (this.currentTime >= this.timeToWaitAfterFreezing)
        {
            LissandraBossManager.instance.SetNewAction();
            this.enabled = false;
        }
    }
}
