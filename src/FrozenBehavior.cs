/*
 * Keeps the player frozen until numTapsToFree fresh touches are counted. OnEnable refuses to
 * freeze, disabling itself, while the player is punching or on fire; otherwise it cancels stun and
 * whimsy, resets the tap state, plays the freezing animation and queues a PlayerFrozenEvent. Taps
 * are counted only once isReadyForTaps is true, at most one per frame; the last one hides the "tap
 * to escape" prompt and plays the unfrozen animation, but this component does not disable itself.
 */
using UnityEngine;

public class FrozenBehavior : MonoBehaviour
{
    [HideInInspector]
    public bool isReadyForTaps;
    [HideInInspector]
    public bool fromBehind;
    public int numTapsToFree;
    private int currentTaps;
    private bool canTap;
    private MeshRenderer spriteMesh;
    private tk2dSpriteAnimator spriteAnimator;

    private void Awake()
    {
        // The prompt is found by scene name and child name, so both objects must exist when Awake
        // runs or these lookups throw.
        var parent = GameObject.Find("tap to escape");
        var sprite = parent.transform.FindChild("sprite");
        spriteMesh = sprite.GetComponent<MeshRenderer>();
        spriteAnimator = sprite.GetComponent<tk2dSpriteAnimator>();
        spriteAnimator.Play("mobile_escape");
    }

    private void OnEnable()
    {
        if (!PlayerAnimationController.instance.isPunching && !GetComponent<FireBehavior>().enabled)
        {
            if (GetComponent<StunnedBehavior>().enabled)
            {
                GetComponent<StunnedBehavior>().enabled = false;
            }
            if (GetComponent<WhimsyTransformBehavior>().enabled)
            {
                GetComponent<WhimsyTransformBehavior>().enabled = false;
            }
            isReadyForTaps = false;
            currentTaps = 0;
            canTap = true;
            PlayerAnimationController.instance.PlayFreezingAnimation(fromBehind);
            EventManager.instance.QueueEvent(new PlayerFrozenEvent());
        }
        else
        {
            // Disabling here immediately runs OnDisable, which also hides the prompt.
            this.enabled = false;
            return;
        }
        // Registered only when freezing is accepted; a refused enable returns above.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        if (spriteMesh != null)
        {
            spriteMesh.enabled = false;
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (isReadyForTaps)
        {
            // The prompt is shown only until the first tap is counted.
            if (currentTaps == 0)
            {
                spriteMesh.enabled = true;
            }
            // canTap is reset once per frame and cleared by the first counted tap, so several
            // touches that begin in the same frame count as one.
            canTap = true;
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].phase == TouchPhase.Began)
                {
                    BaseLogic();
                }
            }
        }
    }

    private void BaseLogic()
    {
        if (canTap)
        {
            currentTaps++;
            canTap = false;
            // With numTapsToFree 3, taps 1 and 2 play the shake animation with those counts and
            // tap 3 plays the unfreeze.
            if (currentTaps < numTapsToFree)
            {
                PlayerAnimationController.instance.PlayFrozenShakeAnimation(currentTaps);
            }
            else
            {
                spriteMesh.enabled = false;
                PlayerAnimationController.instance.PlayUnfrozenAnimation();
            }
        }
    }
}
