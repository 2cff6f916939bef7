/*
 * Fades the alpha of a tk2dSprite, or a UISprite when isUI is set, from startAlpha to endAlpha,
 * with the two swapped when playInReverse is set. OnEnable writes the starting alpha and registers
 * SoftUpdate for both SoftUpdate and SoftPause, so fades continue during a soft pause. SoftUpdate
 * holds the start value until delay has passed, then follows alphaCurve, and at the end disables
 * the component and raises OnFinished. OnDisable writes the end alpha, so a fade that is cut short
 * still lands on its final value.
 */
using UnityEngine;

public class FadeInOrOutSpriteBehavior : MonoBehaviour
{
    public bool playInReverse;
    public float startAlpha;
    public float endAlpha;
    public float timeToReachEndAlpha;
    public AnimationCurve alphaCurve;
    public bool isUI;
    public float delay;
    private float currentTime;
    private tk2dSprite sprite;
    private UISprite uiSprite;

    public event EventHandler OnFinished;

    private void Awake()
    {
        sprite = GetComponent<tk2dSprite>();
        uiSprite = GetComponent<UISprite>();
    }

    private void OnEnable()
    {
        currentTime = 0f;

        if (!isUI)
        {
            // Only the alpha channel is set; the sprite's existing RGB is kept.
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, playInReverse ? endAlpha : startAlpha);
        }
        else
        {
            uiSprite.color = new Color(uiSprite.color.r, uiSprite.color.g, uiSprite.color.b, playInReverse ? endAlpha : startAlpha);
        }

        SoftPauseScript.instance.AddToHandler(
            Enums.UpdateType.SoftUpdate,
            SoftUpdate
        );
        SoftPauseScript.instance.AddToHandler(
            Enums.UpdateType.SoftPause,
            SoftUpdate
        );
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(
            Enums.UpdateType.SoftUpdate,
            SoftUpdate
        );
        SoftPauseScript.instance.RemoveFromHandler(
            Enums.UpdateType.SoftPause,
            SoftUpdate
        );

        if (!isUI)
        {
            if (sprite != null)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, playInReverse ? startAlpha : endAlpha);
            }
        }
        else if (uiSprite != null)
        {
            uiSprite.color = new Color(uiSprite.color.r, uiSprite.color.g, uiSprite.color.b, playInReverse ? startAlpha : endAlpha);
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        var endValue = playInReverse ? startAlpha : endAlpha;
        var startValue = playInReverse ? endAlpha : startAlpha;
        var value = startValue;

        if (currentTime >= delay)
        {
            // p is not clamped: with delay 0.5 and timeToReachEndAlpha 1, currentTime 1.0 gives p
            // = 0.5, and later frames give p above 1.
            var p = (currentTime - delay) / timeToReachEndAlpha;
            var p1 = alphaCurve.Evaluate(p);
            value = ((endValue - startValue) * p1) + startValue;
        }

        if (!isUI)
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value);
        }
        else
        {
            uiSprite.color = new Color(uiSprite.color.r, uiSprite.color.g, uiSprite.color.b, value);
        }


        // Completion depends on the curve's output reaching the end value; if start and end alpha
        // are equal, neither test passes and the component stays enabled.
        if ((endValue > startValue && value >= endValue) || (endValue < startValue && value <= endValue)) {
            // Disabling before the event lets a handler re-enable the component, which restarts
            // the fade through OnEnable.
            this.enabled = false;
            if (OnFinished != null) OnFinished(gameObject);
        }
    }

    public void ClearListener()
    {
        // Removes every subscriber at once, so a pooled object can be reused without old handlers
        // firing.
        OnFinished = null;
    }

    public delegate void EventHandler(GameObject e);
}
