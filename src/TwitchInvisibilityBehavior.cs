/*
 * While enabled, loops a value along invisibilityCurve with period timeToLoopCycle and applies it
 * to Twitch through the animation controller. It also applies the value as the alpha of a
 * rat-ta-tat-tat effect sprite, if one was a child when the component was enabled. The ambush
 * sound plays on each enable, and disabling sets Twitch's invisibility value back to 1.
 */
using UnityEngine;

public class TwitchInvisibilityBehavior : MonoBehaviour {
    public float timeToLoopCycle;

    public AnimationCurve invisibilityCurve;

    /// <summary>
    /// Not reset in OnEnable, so a new enable resumes from where the last cycle stopped.
    /// </summary>
    private float currentTime;
    private tk2dSprite ratTaTatTatStink;

    void OnEnable() {
        // Looked up only at enable, so an effect attached afterwards is not faded.
        Transform ratTaTatTatStinkTransform = transform.FindChildRecursive("ratTaTatTatEffect(Clone)");
        if (ratTaTatTatStinkTransform != null) {
            ratTaTatTatStink = ratTaTatTatStinkTransform.GetComponent<tk2dSprite>();
        } else {
            ratTaTatTatStink = null;
        }

        BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_AMBUSH_SOUND);

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
        // Only Twitch is restored; the effect sprite keeps the last alpha it was given.
        TwitchAnimationController.instance.SetAmbushInvisibility(1f);
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;

        if (currentTime > timeToLoopCycle) {
            // Subtracting keeps the overshoot. For example, a cycle of 1 with a time of 1.03
            // continues at 0.03.
            currentTime -= timeToLoopCycle;
        }

        float percentage = currentTime / timeToLoopCycle;
        float evaluatedValue = invisibilityCurve.Evaluate(percentage);

        TwitchAnimationController.instance.SetAmbushInvisibility(evaluatedValue);

        if (ratTaTatTatStink != null) {
            ratTaTatTatStink.color = new Color(ratTaTatTatStink.color.r, ratTaTatTatStink.color.g, ratTaTatTatStink.color.b, evaluatedValue);
        }
    }
}
