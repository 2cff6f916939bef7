/*
 * Plays a jump by setting y to the y it had when enabled plus the curve value at elapsed over
 * timeToComeToStop. Before that, the shadow stops following and gets a fixed base y. When the time
 * is reached, it starts the victory sequence on PlayerVictoryMovementBehavior and disables itself.
 */
using UnityEngine;

public class VictoryJumpMovementBehavior : MonoBehaviour
{
	public float timeToComeToStop;

	public AnimationCurve yMovementCurve;
	private Transform myTransform;
	private ShadowBehavior shadow;
	private float baseY;

	private float currentTime;
	
	void Awake()
	{
		myTransform = transform;
		shadow = GetComponent<ShadowBehavior>();
	}

	void OnEnable()
	{
		shadow.followParent = false;
		shadow.followBlitz = false;
		shadow.baseY = PlayerAnimationController.instance.ShadowY(false);
		baseY = myTransform.position.y;
		currentTime = 0f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		// Example: timeToComeToStop 1.5 with 0.75 elapsed evaluates the curve at 0.5; the final
		// tick can pass 1.
		float normalized = currentTime / timeToComeToStop;
		float y = yMovementCurve.Evaluate(normalized);
		myTransform.position = new Vector3(myTransform.position.x, baseY + y, myTransform.position.z);

		if(currentTime >= timeToComeToStop)
		{
			GetComponent<PlayerVictoryMovementBehavior>().StartVictorySequence();
			enabled = false;
		}
	}
}
