/*
 * Switches a flame renderer on and off for the poro object that is its parent, either on its own
 * timer or in step with the shared GlobalFireOnOffBehavior state. The isOn setter carries all the
 * side effects: it reloads the countdown, shows or hides the flames and, when turning on, restarts
 * the flame animation and plays the flame sound for Fire poros. SoftUpdate is registered with the
 * soft-pause dispatcher from OnEnable to OnDisable, and each tick it either counts down and flips
 * isOn or copies the global state.
 */
using UnityEngine;

public class FirePoroOnOffBehavior : MonoBehaviour
{
    public float timeToStayOn;
    public float timeToStayOff;
    private bool _isOn;
    public bool startsOn;
    public bool useGlobal;

    private Transform myTransform;
    private float currentTime;
    private MeshRenderer flames;
    private tk2dSpriteAnimator flameAnimator;
    private RunAwayFromPlayerBehavior run;
    private bool runWasEnabled;
    private tk2dSpriteAnimator poroSprite;
    private IAmPoroBehavior iAmPoro;

    /// <summary>
    /// Any assignment, even of the current value, reloads the countdown and, when true, replays the
    /// animation and sound. That is why the global path below compares the values before it
    /// assigns.
    /// </summary>
    public bool isOn
    {
        get { return _isOn; }
        set
        {
            _isOn = value;

            // fire on
            if (_isOn)
            {
                currentTime = timeToStayOn;
                flames.enabled = true;
                
                if (flameAnimator != null)
                {
                    // While the parent poro plays a clip whose name contains "run", the flames
                    // start on the poro's current frame so the two animations stay in phase. In
                    // every other case they start from frame 0.
                    flameAnimator.PlayFromFrame("fire_run_flames", poroSprite != null && poroSprite.CurrentClip != null && poroSprite.CurrentClip.name.Contains("run") ? poroSprite.CurrentFrame : 0);
                }

                if (iAmPoro != null && iAmPoro.poroType == Enums.SpecialPoroType.Fire)
                {
                    // instantiate fire noise
                    BPRSoundManager.instance.PlaySound(Constants.instance.PORO_FLAME_ON_SOUND, 1, myTransform);
                }
            }
            // fire off
            else
            {
                currentTime = timeToStayOff;
                flames.enabled = false;
            }
        }
    }

    void Awake()
    {
        myTransform = transform;
        flames = GetComponent<MeshRenderer>();
        flameAnimator = GetComponent<tk2dSpriteAnimator>();
        // The parent must carry a RunAwayFromPlayerBehavior, because SoftUpdate reads run without
        // a null check.
        run = myTransform.parent.GetComponent<RunAwayFromPlayerBehavior>();
        poroSprite = myTransform.parent.GetComponent<tk2dSpriteAnimator>();
        iAmPoro = myTransform.parent.GetComponent<IAmPoroBehavior>();
    }

    void OnEnable()
    {
        if (!useGlobal)
        {
            isOn = startsOn;
            // Marking run as already enabled stops the first SoftUpdate from reapplying startsOn
            // and reloading the timer just set.
            runWasEnabled = true;
        }
        else
        {
            isOn = false;
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

        if (!useGlobal)
        {
            // Only locally timed flames are forced off here. Global ones are forced off in
            // OnEnable and then resynced by SoftUpdate.
            isOn = false;
        }
    }

    void SoftUpdate(GameObject dispatcher)
    {
        // if not using global timer
        if (!useGlobal)
        {
            // The local timer runs only while run is enabled and not matching the camera.
            // Otherwise the flames are held off, and on the first tick back isOn is reset to
            // startsOn, which restarts the cycle.
            if (run.enabled && !run.matchCamera)
            {
                // if run script was previously disabled, turn on the fires now because they can run
                if (!runWasEnabled)
                {
                    isOn = startsOn;
                }

                // adjust timer
                currentTime -= Time.deltaTime;

                // toggle on if timer is up
                if (currentTime <= 0)
                {
                    isOn = !isOn;
                }

                runWasEnabled = true;
            }
            else
            {
                isOn = false;
                runWasEnabled = false;
            }
        }
        else
        {
            // Assigning only on a change keeps the flame animation and sound from restarting;
            // the local timer is not read on this path.
            if (isOn != GlobalFireOnOffBehavior.instance.isOn)
            {
                isOn = GlobalFireOnOffBehavior.instance.isOn;
            }
        }
    }
}
