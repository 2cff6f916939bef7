/*
 * Fades the alpha of a tk2dTextMesh, or a UILabel when isUI is set, between startAlpha and
 * endAlpha along alphaCurve, going the other way when playInReverse is set. OnEnable writes the
 * starting alpha and registers for SoftUpdate and SoftPause, and SoftUpdate waits out delay before
 * applying the curve. When the end alpha is reached the component disables itself and raises
 * OnFinished, and OnDisable always leaves the text at its end alpha.
 */
using UnityEngine;

public class FadeInOrOutTextBehavior : MonoBehaviour
{
    public bool playInReverse;
    public float startAlpha;
    public float endAlpha;
    public float timeToReachEndAlpha;
    public AnimationCurve alphaCurve;
    public bool isUI;
    public float delay;
    private float currentTime;
    private tk2dTextMesh text;
    private UILabel uiText;

    public event EventHandler OnFinished;

    private void Awake()
    {
        text = GetComponent<tk2dTextMesh>();
        uiText = GetComponent<UILabel>();
    }

    private void OnEnable()
    {
        currentTime = 0f;

        if (!isUI)
        {
            // Only alpha changes; the text's RGB colour is preserved.
            text.color = new Color(text.color.r, text.color.g, text.color.b, playInReverse ? endAlpha : startAlpha);
        }
        else
        {
            uiText.color = new Color(uiText.color.r, uiText.color.g, uiText.color.b, playInReverse ? endAlpha : startAlpha);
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
            if (text != null)
            {
                // The end alpha is written even when the fade was stopped early.
                text.color = new Color(text.color.r, text.color.g, text.color.b, playInReverse ? startAlpha : endAlpha);
            }
        }
        else if (uiText != null)
        {
            uiText.color = new Color(uiText.color.r, uiText.color.g, uiText.color.b, playInReverse ? startAlpha : endAlpha);
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        var endValue = playInReverse ? startAlpha : endAlpha;
        var startValue = playInReverse ? endAlpha : startAlpha;
        // Until delay has passed, each frame rewrites the start alpha.
        var value = startValue;

        if (currentTime >= delay)
        {
            // For example, delay 0 and timeToReachEndAlpha 2 at currentTime 0.5 give p = 0.25; p
            // can exceed 1 and is passed to the curve unclamped.
            var p = (currentTime - delay) / timeToReachEndAlpha;
            var p1 = alphaCurve.Evaluate(p);
            value = ((endValue - startValue) * p1) + startValue;
        }

        if (!isUI)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, value);
        }
        else
        {
            uiText.color = new Color(uiText.color.r, uiText.color.g, uiText.color.b, value);
        }

        // Direction is taken from the two endpoints, so a fade from 0 to 1 ends once the value
        // reaches 1 and a fade from 1 to 0 ends once it reaches 0; equal endpoints never end here.
        if ((endValue > startValue && value >= endValue) || (endValue < startValue && value <= endValue)) {
            // Disabled before notifying, so a handler that re-enables the component starts a fresh
            // fade.
            this.enabled = false;
            if (OnFinished != null) OnFinished(gameObject);
        }
    }

    public void ClearListener()
    {
        // Drops all OnFinished subscribers in one step.
        OnFinished = null;
    }

    public delegate void EventHandler(GameObject e);
}
