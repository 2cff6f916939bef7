/*
 * Counts taps while the player is trapped by the Baron Nasher boss. Each tap below numTapsToFree
 * plays the boss's internal punch animation and a bump sound chosen by the current base champion.
 * The final tap hides the on-screen prompt, enables the boss's explosion sequence and disables
 * this component.
 */
using UnityEngine;

public class BreakOutOfNasherBehavior : MonoBehaviour
{
	[HideInInspector]
	public bool isReadyForTaps;
    public int numTapsToFree;
	
	private int currentTaps;
	
	private bool canTap;
	
	private MeshRenderer spriteMesh;
	private tk2dSpriteAnimator spriteAnimator;
	
	private int previousTouchCount;
	
	private void Awake()
    {
        // The prompt is found by its object name in the scene, and its "sprite" child provides
        // both the mesh to show and hide and the animator.
        GameObject textObj = GameObject.Find("tap to escape")as GameObject;
        Transform spriteTransform = textObj.transform.FindChild("sprite");
        
        this.spriteMesh = spriteTransform.GetComponent<MeshRenderer>();
        this.spriteAnimator = spriteTransform.GetComponent<tk2dSpriteAnimator>();
        
        this.spriteAnimator.Play("mobile_escape");
        
    }
	
	private void OnEnable ()
	{
		this.isReadyForTaps = true;
		
		this.currentTaps = 0;
		
		this.canTap = true;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

        if (this.spriteMesh != null)
        {
            this.spriteMesh.enabled = false;
        }
	}
	
	private void SoftUpdate (GameObject dispatcher)
	{
		if (this.isReadyForTaps)
		{
			// The prompt is shown on each update until the first tap is counted.
			if (this.currentTaps == 0)
            {
                this.spriteMesh.enabled = true;
            }
            
			// A tap is counted when the newest touch has just begun. canTap then blocks further
			// counting until a frame without a new touch has a touch count no higher than the one
			// recorded at the tap.
			if (Input.touchCount > 0 && Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Began)
			{
				this.previousTouchCount = Input.touchCount;
				if (this.canTap)
				{
					this.currentTaps++;
					this.canTap = false;
					
					// For example, with numTapsToFree 5, taps 1 to 4 play the punch and the bump
					// sound, and tap 5 frees the player.
					if (this.currentTaps < this.numTapsToFree)
					{
                        BaronNasherAnimationController.instance.PlayInternalPunchAnimation();

                        switch (ChampionManager.instance.currentBaseChampion)
                        {
                            case Enums.BasePlayableChampions.Thresh:
                                BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_BUMP_SOUND, 0.5f);
                                break;

                            case Enums.BasePlayableChampions.Nautilus:
                                BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_BUMP_SOUND, 0.5f);
                                break;

                            default:
                                BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_BUMP_SOUND, 0.5f);
                                break;
                        }
					}
					else
					{
                        this.spriteMesh.enabled = false;

						BossManager.instance.currentBossObject.GetComponent<BaronNasherExplosionSequenceBehavior>().enabled = true;
						
						this.enabled = false;
					}
				}
			}
			else
			{
				this.canTap = Input.touchCount <= this.previousTouchCount; 
			}
		}
	}
}
