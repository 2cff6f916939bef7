/*
 * Moves a knocked-back body at a constant horizontal speed while offsetting its y from the
 * starting height by a curve, and freezes both motion and the timer while AnnieAnimationController
 * is paused. Two one-shot sounds fire at 70% and 100% of verticalMovementDuration.
 */
using UnityEngine;

public class AnniePunchedBodyMovementBehavior : MonoBehaviour
{
    public float speed;
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;

    private Transform myTransform;
    private float originalYRelativeToCamera;
    private float currentTime;
    private bool firstBounce;
    private bool secondBounce;

    void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        firstBounce = false;
        secondBounce = false;
        currentTime = 0;
        // This is the world y at enable time; each frame's y is this base plus the curve value, so
        // the curve gives absolute offsets rather than deltas.
        originalYRelativeToCamera = myTransform.position.y;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (!AnnieAnimationController.instance.isPaused)
        {
            currentTime += Time.deltaTime;

            float newX = myTransform.position.x + speed * Time.deltaTime;
            // Not clamped, so after the duration the curve is evaluated past 1; e.g. a duration of
            // 2 s fires the first sound at 1.4 s and the second at 2 s.
            float normalizedTime = currentTime / verticalMovementDuration;
            if (normalizedTime >= 0.7f && !firstBounce)
            {
                firstBounce = true;
                // A boss with health left plays the getting-up sound at the first bounce, while a
                // defeated one plays the landing sound at both bounces.
                if (BossManager.instance.currentManager.currentHealth > 0)
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
                else
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
            if (normalizedTime >= 1 && !secondBounce)
            {
                secondBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }

            float yRelativeToCamera = originalYRelativeToCamera;
            float yOscillation = verticalMovementCurve.Evaluate(normalizedTime);
            float newY = yRelativeToCamera + yOscillation;
            myTransform.position = new Vector3(newX, newY, myTransform.position.z);
        }
    }
}
