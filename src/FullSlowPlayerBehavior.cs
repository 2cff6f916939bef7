/*
 * Slows the player for a set time. The vertical slow goes through SlowPlayerBehavior. The
 * horizontal slow sets one factor on the LocalTimeScale of the player, the camera target, the
 * baronNashor object and, when present, the object tagged standBehindBraum. While the horizontal
 * factor is nonzero, VelKoz movement is also held still. SoftUpdate ends the effect by disabling
 * the component, and OnDisable then resets the factors to 0 and restores VelKoz's shouldMove.
 */
using UnityEngine;

public class FullSlowPlayerBehavior : MonoBehaviour {

	public float timeToSlowFor;
	public float verticalSlowFactor;
	public float horizontalSlowFactor;
	
	private LocalTimeScale localTimeScale;
	private SlowPlayerBehavior verticalSlow;
	private LocalTimeScale cameraTimeScale;
	private LocalTimeScale nashorTimeScale;
	private LocalTimeScale braumTimeScale;
	private float currentTime;
	private VelKozMoveTowardsPlayerBehavior velkozMovement;
	private bool velkozMovementPreviousShouldMoveValue;
	
	void Awake () {
		localTimeScale = GetComponent<LocalTimeScale>();
		verticalSlow = GetComponent<SlowPlayerBehavior>();
	}
	
	void OnEnable () {
		// Cached after the first enable.
		if (cameraTimeScale == null) {
			cameraTimeScale = CameraManager.instance.cameraTarget.GetComponent<LocalTimeScale>();
		}
		if (nashorTimeScale == null) {
			nashorTimeScale = GameManager.instance.baronNashor.GetComponent<LocalTimeScale>();
		}
        // Checked again on each enable, and cleared when the tag is absent so an old reference is
        // never written.
        GameObject standBehindBraum = GameObject.FindGameObjectWithTag("standBehindBraum");
		if (standBehindBraum != null) {
            braumTimeScale =  standBehindBraum.GetComponent<LocalTimeScale>();
		} else {
			braumTimeScale = null;
		}
		
		verticalSlow.timeToSlowFor = -1f;
		verticalSlow.slowFactor = verticalSlowFactor;
		verticalSlow.enabled = true;
		// A chained assignment gives all three scales the same factor.
		localTimeScale.factor = cameraTimeScale.factor = nashorTimeScale.factor = horizontalSlowFactor;
		if (braumTimeScale != null) {
			braumTimeScale.factor = horizontalSlowFactor;
		}
		currentTime = 0f;
		
		// Looked up only while VelKoz is the current boss, then cached.
		if (velkozMovement == null && BossManager.instance.currentBoss == Enums.BossType.VelKoz) {
			velkozMovement = BossManager.instance.currentBossObject.GetComponent<VelKozMoveTowardsPlayerBehavior>();
		}
		
		// The same condition guards the restore in OnDisable, so the saved value is only used when
		// it was recorded.
		if (velkozMovement != null && horizontalSlowFactor != 0f) {
			velkozMovementPreviousShouldMoveValue = velkozMovement.shouldMove;
			velkozMovement.shouldMove = false;
		}
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		if (verticalSlow != null) {
			verticalSlow.enabled = false;
		}
		if (localTimeScale != null && cameraTimeScale != null && nashorTimeScale != null) {
			// Factors go back to 0, not to the values they held before the slow.
			localTimeScale.factor = cameraTimeScale.factor = nashorTimeScale.factor = 0f;
		}
		if (braumTimeScale != null) {
			braumTimeScale.factor = 0f;
		}
		
		if (velkozMovement != null && horizontalSlowFactor != 0f) {
			velkozMovement.shouldMove = velkozMovementPreviousShouldMoveValue;
		}
		
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate (GameObject dispatcher) {
		currentTime += Time.deltaTime;
		
		// RuneOfTenacity halves the duration; for example, timeToSlowFor 3 ends after 1.5 s.
		if (currentTime >= timeToSlowFor * (UpgradeManager.instance.UpgradesContain(Enums.UpgradeNames.RuneOfTenacity) ? 0.5f : 1)) {
			PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0f, false);
			verticalSlow.ResetSpeed();
			DissipateEffect();
			enabled = false;
		}
	}
	
	/// <summary>
	/// Only forwards to the vertical slow's own DissipateEffect.
	/// </summary>
	public void DissipateEffect () {
		verticalSlow.DissipateEffect();
	}
}
