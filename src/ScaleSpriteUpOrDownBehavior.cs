/*
 * Animates a sprite's uniform scale from startScale to endScale along an animation curve over
 * timeToReachEndScale seconds. It disables itself once the curve carries the scale past endScale.
 * Whether it also runs during soft pause depends on ignoreSoftPause. OnDisable snaps the sprite to
 * endScale.
 */
using UnityEngine;


public class ScaleSpriteUpOrDownBehavior : MonoBehaviour
{
    /// <summary>
    /// Gates both registration and removal, so it must not change while enabled.
    /// </summary>
    public bool ignoreSoftPause;

    public float startScale;
    public float endScale;
    public AnimationCurve scaleCurve;
    public float timeToReachEndScale;

    private float currentTime;
    private tk2dSprite sprite;

    void Awake()
    {
        this.sprite = this.GetComponent<tk2dSprite>();
    }

    void OnEnable()
    {
        this.currentTime = 0f;
        this.sprite.scale = new Vector3(this.startScale, this.startScale, 1f);

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
        if (!this.ignoreSoftPause)
        {
            SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);
        }
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
        if (!this.ignoreSoftPause)
        {
            SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);
        }

        if (this.sprite != null)
        {
            this.sprite.scale = new Vector3(this.endScale, this.endScale, 1f);
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        this.currentTime += Time.deltaTime;
        // This fraction is not clamped to 1, so completion depends on the curve reaching 1.
        float currentPercent = this.currentTime / this.timeToReachEndScale;

        float curveEvaluation = this.scaleCurve.Evaluate(currentPercent);
        // For example, with a start of 1, an end of 3 and a curve value of 0.5, the scale is 2.
        float curScale = (this.endScale - this.startScale) * curveEvaluation + this.startScale;

        this.sprite.scale = new Vector3(curScale, curScale, 1f);

        // Completion depends on direction. If startScale equals endScale, neither test can pass
        // and the component stays enabled.
        if ((this.endScale > this.startScale && curScale >= this.endScale) || (this.endScale < this.startScale && curScale <= this.endScale))
        {
            this.enabled = false;
        }
    }
}
