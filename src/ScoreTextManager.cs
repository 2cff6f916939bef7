/*
 * Shows the number of poros caught, capped at maxValue, on the attached UILabel, refreshing on
 * each soft update while the component is enabled.
 */
using UnityEngine;

public class ScoreTextManager : MonoBehaviour
{
    public int maxValue;

    int lastScore;

    UILabel label;

    void Awake()
    {
        label = this.GetComponent<UILabel>();
    }

    void OnEnable()
    {
        // Forces the first tick to redraw the label unless the capped score is itself 999.
        lastScore = 999;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject e)
    {
        // Example: maxValue 999 with 1200 caught shows 999.
        int nextValue = Mathf.Min(PoroManager.instance.numPorosCaught, maxValue);
        if (lastScore != nextValue)
        {
            label.text = NumberFormatTool.FormattedNumber(nextValue);
        }
        lastScore = nextValue;
    }

}
