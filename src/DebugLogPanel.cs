/*
 * Singleton on-screen debug label. Print appends a message when shouldPrint is on, and a nonzero
 * timeout enables the component. The timeout runs from the moment of enabling, measured in real
 * time, and when it passes the label is cleared and the component disables itself. Because it
 * listens to both SoftUpdate and SoftPause, the countdown also runs while the game is soft-paused.
 */
using UnityEngine;

public class DebugLogPanel : MonoBehaviour
{
    //Static Variables///////////////////
    private static DebugLogPanel mInstance;

    //Public Variables///////////////////
    public bool shouldPrint;

    //Private Variables//////////////////
    UILabel label;
    float currentTime;
    float timeoutTime;

    public static DebugLogPanel instance
    {
        get{ return mInstance;}
    }

    void Awake()
    {
        mInstance = this;
        label = GetComponent<UILabel>();
    }

    /// <summary>
    /// Re-claims the singleton after a level load, so the instance that survives in the new level
    /// is the one returned.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        mInstance = this;
    }

    void OnEnable()
    {
        // The start time is taken only in OnEnable. A Print while the component is already enabled
        // changes the timeout but does not restart the countdown.
        currentTime = Time.realtimeSinceStartup;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }
    
    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }
    
    void SoftUpdate(GameObject dispatcher)
    {
        if (Time.realtimeSinceStartup - currentTime >= timeoutTime)
        {
            label.text = string.Empty;
            this.enabled = false;
        }
    }

    public void Print(string message, float timeout = 0)
    {
        if (shouldPrint)
        {
            label.text += message;

            // With a timeout of 0 the text is appended but nothing will clear it.
            if (timeout != 0)
            {
                timeoutTime = timeout;
                this.enabled = true;
            }
        }
    }
}
