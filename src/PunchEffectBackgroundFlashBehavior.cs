/*
 * Plays a timed flash on a background sprite. It spins the sprite and drives one shared fade
 * component and one shared scale component through two phases each. The fade goes in, then out,
 * and the scale goes up, then down, each phase starting after its own delay. One timer, advanced
 * on both soft update and soft pause, starts each phase once. The flash disables itself after the
 * longer of the two chains.
 */
using UnityEngine;


public class PunchEffectBackgroundFlashBehavior : MonoBehaviour
{
    public float rotationPerSecond;

    public float timeToDelayFadeIn;
    public float timeToDelayScaleUp;

    public float fadeInStartAlpha;
    public float fadeInEndAlpha;
    public float fadeInTime;

    public float scaleUpStartScale;
    public float scaleUpEndScale;
    public float scaleUpTime;

    public float timeToDelayFadeOut;
    public float timeToDelayScaleDown;

    public float fadeOutStartAlpha;
    public float fadeOutEndAlpha;
    public float fadeOutTime;

    public float scaleDownStartScale;
    public float scaleDownEndScale;
    public float scaleDownTime;

    private MeshRenderer mesh;
    private RotateObjectBehavior rotation;
    private FadeInOrOutSpriteBehavior fading;
    private ScaleSpriteUpOrDownBehavior scaling;

    /// <summary>
    /// Seconds since OnEnable. Every phase threshold is measured from this one start.
    /// </summary>
    private float currentTime;
    /// <summary>
    /// The fade chain and the scale chain run independently, so the flash lasts as long as the
    /// longer one. For example, a fade chain of 0.1 + 0.2 + 0.5 + 0.3 = 1.1 seconds and a scale
    /// chain of 0 + 0.15 + 0.6 + 0.25 = 1.0 second give a totalTime of 1.1.
    /// </summary>
    private float totalTime;

    /// <summary>
    /// One flag per phase, so each phase configures and enables its component only once per play.
    /// </summary>
    private bool hasStartedFadeIn;
    private bool hasStartedScaleUp;
    private bool hasStartedFadeOut;
    private bool hasStartedScaleDown;

    void Awake()
    {
        this.mesh = this.GetComponent<MeshRenderer>();
        this.rotation = this.GetComponent<RotateObjectBehavior>();
        this.fading = this.GetComponent<FadeInOrOutSpriteBehavior>();
        this.scaling = this.GetComponent<ScaleSpriteUpOrDownBehavior>();
    }

    void OnEnable()
    {
        this.rotation.zRotationPerSecond = rotationPerSecond;
        this.rotation.enabled = true;
        this.mesh.enabled = true;
        this.currentTime = 0f;
        this.totalTime = Mathf.Max(this.timeToDelayFadeIn + this.fadeInTime + this.timeToDelayFadeOut + this.fadeOutTime,
            this.timeToDelayScaleUp + this.scaleUpTime + this.timeToDelayScaleDown + this.scaleDownTime);
        this.hasStartedFadeIn = false;
        this.hasStartedScaleUp = false;
        this.hasStartedFadeOut = false;
        this.hasStartedScaleDown = false;

        // Registered for both soft update and soft pause, so the flash keeps animating while the
        // game is soft-paused.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);

        if (this.mesh != null)
        {
            this.mesh.enabled = false;
        }
        if (this.rotation != null)
        {
            this.rotation.enabled = false;
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        this.currentTime += Time.deltaTime;
        // Disabling here does not stop the rest of this tick. The phase checks below still run
        // once more.
        if (this.currentTime >= this.totalTime)
        {
            this.enabled = false;
        }

        // The else-if means the fade-out cannot start on the same tick as the fade-in, even if its
        // threshold has already passed.
        if (!this.hasStartedFadeIn)
        {
            if (this.currentTime >= this.timeToDelayFadeIn)
            {
                this.fading.startAlpha = this.fadeInStartAlpha;
                this.fading.endAlpha = this.fadeInEndAlpha;
                this.fading.timeToReachEndAlpha = this.fadeInTime;
                this.fading.enabled = true;
                this.hasStartedFadeIn = true;
            }
        }
        else if (!this.hasStartedFadeOut)
        {
            // The fade-out threshold is the full fade-in chain plus its own delay, measured from
            // enable, not from when the fade-in ended. For example, 0.1 + 0.2 + 0.5 = 0.8 seconds.
            if (this.currentTime >= this.timeToDelayFadeIn + this.fadeInTime + this.timeToDelayFadeOut)
            {
                // The same fading component is reused, so these values overwrite the fade-in
                // settings.
                this.fading.startAlpha = this.fadeOutStartAlpha;
                this.fading.endAlpha = this.fadeOutEndAlpha;
                this.fading.timeToReachEndAlpha = this.fadeOutTime;
                this.fading.enabled = true;
                this.hasStartedFadeOut = true;
            }
        }

        if (!this.hasStartedScaleUp)
        {
            if (this.currentTime >= this.timeToDelayScaleUp)
            {
                this.scaling.startScale = this.scaleUpStartScale;
                this.scaling.endScale = this.scaleUpEndScale;
                this.scaling.timeToReachEndScale = this.scaleUpTime;
                this.scaling.enabled = true;
                this.hasStartedScaleUp = true;
            }
        }
        else if (!this.hasStartedScaleDown)
        {
            // Built like the fade-out threshold, from the scale-up delay, scale-up time and
            // scale-down delay added together.
            if (this.currentTime >= this.timeToDelayScaleUp + this.scaleUpTime + this.timeToDelayScaleDown)
            {
                this.scaling.startScale = this.scaleDownStartScale;
                this.scaling.endScale = this.scaleDownEndScale;
                this.scaling.timeToReachEndScale = this.scaleDownTime;
                this.scaling.enabled = true;
                this.hasStartedScaleDown = true;
            }
        }
    }
}
