/*
 * Shared oscillation clock. Its SoftUpdate loops through movementCurve every timeToExecuteCurve
 * seconds and publishes the curve value times yAmountToOscillate as positionToMoveTo. It moves
 * nothing itself; other code reads the value through the static instance.
 */
using UnityEngine;

public class GlobalOscillatingMovementBehavior : MonoBehaviour {

    public static GlobalOscillatingMovementBehavior instance
    {
        get
        {
            return mInstance;
        }
    }
    private static GlobalOscillatingMovementBehavior mInstance;

    public AnimationCurve movementCurve;
    public float timeToExecuteCurve;
    public float yAmountToOscillate;
    
    public float positionToMoveTo;
    private float currentTime;

    private void Awake () {
        // The last Awake to run wins, and instance stays null until one has run.
        mInstance = this;
    }
	
	private void OnEnable () {
        currentTime = 0f;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

    private void OnDisable () {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
	
	private void SoftUpdate (GameObject dispatcher) {
        currentTime += Time.deltaTime;
        float percentage = currentTime / timeToExecuteCurve;
        float evaluation = movementCurve.Evaluate(percentage);
        positionToMoveTo = evaluation * yAmountToOscillate;
        
        // Resetting to 0 drops the overshoot, and this frame evaluates past 1. For example, with a
        // length of 2, a step from 1.98 to 2.01 evaluates at 1.005 and then restarts.
        if (currentTime >= timeToExecuteCurve) {
            currentTime = 0f;
        }
	}
}
