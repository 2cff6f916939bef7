using UnityEngine;

/// <summary>
/// Urf has no grab: a tap swings his spatula, whose flip hit box lifts the poros it meets onto his
/// right arm (PoroCollisionBehavior); when the swing ends they are flipped into the air.
/// </summary>
public class UrfAnimationController : ChampionAnimationController {

	private BoxCollider flipHitBox;

	protected override void FindGrab()
	{
		flipHitBox = transform.Find("flip hit box").GetComponent<BoxCollider>();
	}

	public override void PlayGrabAnimation()
	{
		if(!isPunching)
		{
			// Grabbing stays set for the whole swing, so the controls wait for it to end.
			isGrabbing = true;
			flipHitBox.enabled = true;
			rightArmAnimator.PlayFromFrame("flip_right_arm", 0);
			rightArmAnimator.AnimationCompleted += OnFlipAnimationComplete;
		}
	}

	void OnFlipAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		rightArmAnimator.AnimationCompleted -= OnFlipAnimationComplete;
		flipHitBox.enabled = false;
		isGrabbing = false;
		for(int i = rightArm.childCount - 1; i >= 0; i--)
		{
			Transform poro = rightArm.GetChild(i);
			if(poro.name == "poro(Clone)")
			{
				poro.parent = null;
				poro.GetComponent<PoroFlungMovementBehavior>().enabled = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.URF_FLIP_PORO_SOUND);
			}
		}
		PlayRunningAnimation();
	}
}
