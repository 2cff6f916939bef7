/*
 * Keeps one shared on/off fire state that flips each time its countdown runs out, for
 * FirePoroOnOffBehavior instances with useGlobal set to mirror. Awake publishes the latest
 * instance through a static field. OnEnable seeds the state from startsOn and subscribes
 * SoftUpdate to the soft-pause dispatcher.
 */
using UnityEngine;

public class GlobalFireOnOffBehavior : MonoBehaviour
{
    private static GlobalFireOnOffBehavior mInstance;

    public float timeToStayOn;
    public float timeToStayOff;
    private bool _isOn;
    public bool startsOn;

    private float currentTime;

    public static GlobalFireOnOffBehavior instance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;
    }

    public bool isOn
    {
        get { return _isOn; }
        // Each change reloads the countdown with the new state's duration, and any overshoot below
        // zero is dropped. For example, timeToStayOn 2 and timeToStayOff 3 give about 2 s on and
        // then 3 s off.
        set
        {
            _isOn = value;

            // fire on
            if (_isOn)
            {
                currentTime = timeToStayOn;
            }
            // fire off
            else
            {
                currentTime = timeToStayOff;
            }
        }
    }

    void OnEnable()
    {
        isOn = startsOn;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        // adjust timer
        currentTime -= Time.deltaTime;

        // toggle on if timer is up
        if (currentTime <= 0)
        {
            isOn = !isOn;
        }
    }
}
