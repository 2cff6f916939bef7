/*
 * Plays "blood_splat" when enabled and, on completion, plays "blood_splat_end" and disables
 * itself. Disabling also turns off the parent's arc movement and follow scripts, so a parent with
 * both components is required.
 */
using UnityEngine;

public class PoroBloodAnimationBehavior : MonoBehaviour
{
    private tk2dSpriteAnimator animator;
    private ArcMovementOffScreenBehavior arc;
    private FollowTargetScript follow;

    private void Awake()
    {
        animator = GetComponent<tk2dSpriteAnimator>();
        var parent = transform.parent;
        arc = parent.GetComponent<ArcMovementOffScreenBehavior>();
        follow = parent.GetComponent<FollowTargetScript>();
    }

    private void OnEnable()
    {
        animator.Play("blood_splat");
        // The handler removes itself on completion, so a subscription lasts for one splat.
        animator.AnimationCompleted += OnAnimationComplete;
    }

    private void OnAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // Unsubscribing before the next Play keeps the end clip's completion from running this
        // handler again.
        animator.AnimationCompleted -= OnAnimationComplete;
        animator.Play("blood_splat_end");
        // Only this component is disabled; the animator keeps playing the end clip.
        this.enabled = false;
    }

    private void OnDisable()
    {
        arc.enabled = false;
        follow.enabled = false;
    }
}
