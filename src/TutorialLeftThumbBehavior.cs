/*
 * Loops a tutorial thumb animation. OnFinished alternates: after rotating down it shows and
 * restarts the ripple and calls ScaleThumbUp 2 seconds later; after rotating back it calls
 * ScaleThumbDown 1 second later.
 */
using UnityEngine;

public class TutorialLeftThumbBehavior : MonoBehaviour
{
    private Transform myTransform;
    private TweenRotation rotation;
    private UISprite rippleSprite;
    private UISpriteAnimation rippleAnimator;
    private bool isDown;

    private void Awake()
    {
        myTransform = transform;
        rotation = GetComponent<TweenRotation>();
        Transform ripple = myTransform.Find("ripple");
        rippleSprite = ripple.GetComponent<UISprite>();
        rippleAnimator = ripple.GetComponent<UISpriteAnimation>();
    }

    public void ScaleThumbDown()
    {
        isDown = true;
        rotation.PlayForward();
    }

    private void ScaleThumbUp()
    {
        isDown = false;
        rotation.PlayReverse();
        rippleSprite.enabled = false;
        rippleAnimator.enabled = false;
    }

    public void OnFinished()
    {
        if (isDown)
        {
            rippleSprite.enabled = true;
            rippleAnimator.enabled = true;
            rippleAnimator.ResetToBeginning();

            // Invoke looks methods up by name, so renaming ScaleThumbUp or ScaleThumbDown breaks
            // the loop silently.
            Invoke("ScaleThumbUp", 2);
        }
        else
        {
            Invoke("ScaleThumbDown", 1);
        }
    }

    public void DisableSelf()
    {
        // Disables only after TutorialSequenceBehavior reports hasShownLeft2.
        if (TutorialSequenceBehavior.instance.hasShownLeft2)
        {
            enabled = false;
        }
    }
}
