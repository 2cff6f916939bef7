/*
 * Shows the frame rate on a label, computed from the last frame's duration and refreshed every
 * TIME_BETWEEN_UPDATES seconds, including while the game is soft-paused.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    public float TIME_BETWEEN_UPDATES;
    private float timeToUpdate;
    private UILabel label;

    // Use this for initialization
    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        // Starting at 0 makes the first soft update write a value at once.
        timeToUpdate = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, HandleSoftUpdate);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, HandleSoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, HandleSoftUpdate);
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, HandleSoftUpdate);
    }

    void HandleSoftUpdate(GameObject e)
    {
        timeToUpdate -= Time.deltaTime;
        if (timeToUpdate <= 0)
        {
            // This is the rate of a single frame, not an average. Example: a deltaTime of 0.0167 s
            // shows 60.
            label.text = Mathf.RoundToInt(1/Time.deltaTime).ToString();
            timeToUpdate = TIME_BETWEEN_UPDATES;
        }
    }
}
