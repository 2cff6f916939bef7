using UnityEngine;

/// <summary>
/// Singed drinks his potion and flips up a fresh shield. Once the shield is back
/// (SingedShieldCollisionBehavior sets isReadyToCountdown) the next action follows after
/// timeToWaitAfterPotion.
/// </summary>
public class SingedInsanityPotionBehavior : MonoBehaviour
{
	public float timeToWaitAfterPotion;

	[HideInInspector]
	public bool isReadyToCountdown;

	private float currentTime;

	void OnEnable()
	{
		isReadyToCountdown = false;
		currentTime = 0f;
		SingedAnimationController.instance.PlayInsanityPotionAnimation();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if(isReadyToCountdown)
		{
			currentTime += Time.deltaTime;
			if(currentTime >= timeToWaitAfterPotion)
			{
				SingedBossManager.instance.SetNewAction();
				enabled = false;
			}
		}
	}
}
