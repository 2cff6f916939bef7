/*
 * Animates a tutorial thumb with a TweenScale, treating localScale.x at or below -1 as the start
 * pose. ScaleThumbDown plays forward from that pose, and ScaleThumbUp plays back and restarts a
 * ripple, each after half a second.
 */
using UnityEngine;

public class TutorialRightThumbBehavior : MonoBehaviour
{
    private Transform myTransform;
    private TweenScale scale;
    private UISpriteAnimation rippleAnimator;

	private void Awake()
	{
        myTransform = transform;
        scale = GetComponent<TweenScale>();
        Transform ripple = myTransform.parent.Find("ripple");
        rippleAnimator = ripple.GetComponent<UISpriteAnimation>();
	}

    private void OnEnable()
    {
        ScaleThumbDown();
    }

    public void ScaleThumbDown()
    {
        // Checking enabled makes calls after DisableSelf do nothing.
        if (enabled)
        {
            if (myTransform.localScale.x <= -1)
            {
                scale.delay = 0.5f;
                scale.PlayForward();
            }
        }
    }

    public void ScaleThumbUp()
    {
        if (enabled)
        {
            if (myTransform.localScale.x > -1)
            {
                scale.delay = 0.5f;
                scale.PlayReverse();
                MakeRipple();
            }
        }
    }

    public void MakeRipple()
    {
        rippleAnimator.enabled = true;
        rippleAnimator.ResetToBeginning();
    }

    public void DisableSelf()
    {
        // The ripple is a sibling and keeps animating unless it is disabled here.
        if (TutorialSequenceBehavior.instance.hasShownRight)
        {
            rippleAnimator.enabled = false;
            enabled = false;
        }
    }
}
