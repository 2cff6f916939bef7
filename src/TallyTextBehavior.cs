/*
 * Counts a displayed number from startValue toward endValue, updating a UILabel or a tk2d text
 * mesh with prefix and suffix on each soft-update frame. OnEnable works out a per-frame step and
 * registers the update, also on the soft-pause handler unless ignoreSoftPause is set. OnDisable
 * removes those handlers, writes the end value and raises OnEnd. Each frame raises OnTally with
 * how much the shown integer grew, and a mouse press ends the tally early unless disableTouchToEnd
 * is set. Values are capped at NumberFormatTool.MAX_NUMBER.
 */
using System;
using UnityEngine;

public class TallyTextBehavior : MonoBehaviour
{
  public delegate void EventHandler(int num);

  public bool ignoreSoftPause;
  public bool isTK2D;
  public string prefix = string.Empty;
  public string suffix = string.Empty;
  public int startValue;
  public int endValue;
  public float timeToArriveAtEndValue;
  public int minTicksPerFrame;
  public int maxTicksPerFrame;
  public bool disableTouchToEnd;
  [HideInInspector] public float tallyVolume = 0.5f;

  private UILabel label;
  private tk2dTextMesh textMesh;
  private float amountPerFrame;
  private float currentValue;

  private int framesSinceTallySound = 0;
  private int framesBetweenTallySounds = 2;

  public event EventHandler OnTally;
  public event EventHandler OnEnd;

  void Awake()
  {
    label = GetComponent<UILabel>();
    textMesh = GetComponent<tk2dTextMesh>();
  }

  void OnEnable()
  {
    // The step assumes the target frame rate: 0 to 600 over 2 s at 60 fps gives 5 per frame. The
    // tick limits then clamp its size while keeping its sign, and a limit of zero means no limit
    // on that side.
    amountPerFrame = (endValue - startValue)/(timeToArriveAtEndValue)/Application.targetFrameRate;

    if (maxTicksPerFrame != 0 && Mathf.Abs(amountPerFrame) > maxTicksPerFrame)
    {
      amountPerFrame = Mathf.Sign(amountPerFrame)*maxTicksPerFrame;
    }
    else if (minTicksPerFrame != 0 && Mathf.Abs(amountPerFrame) < minTicksPerFrame)
    {
      amountPerFrame = Mathf.Sign(amountPerFrame)*minTicksPerFrame;
    }

    string newText = prefix + NumberFormatTool.FormattedNumber(startValue) + suffix;
    if (isTK2D)
    {
      textMesh.text = newText;
      textMesh.Commit();
    }
    else
    {
      label.text = newText;
    }

    currentValue = Mathf.Min(startValue, NumberFormatTool.MAX_NUMBER);

    SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    if (!ignoreSoftPause)
    {
      SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }

    // The counter starts at the gap, so the first rising step can play the sound straight away.
    framesSinceTallySound = framesBetweenTallySounds;
  }

  void OnDisable()
  {
    SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

    if (!ignoreSoftPause)
    {
      SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }

    // Disabling always shows the capped end value, whether the tally finished, was tapped through
    // or the object was turned off.
    string newText = prefix + NumberFormatTool.FormattedNumber(Mathf.Min(endValue, NumberFormatTool.MAX_NUMBER)) + suffix;
    if (isTK2D)
    {
      if (textMesh != null)
      {
        textMesh.text = newText;
        textMesh.Commit();
      }
    }
    else
    {
      if (label != null)
      {
        label.text = newText;
      }
    }

    if (OnEnd != null)
    {
      OnEnd(0);
    }
  }

  void SoftUpdate(GameObject dispatcher)
  {
    framesSinceTallySound++;

    int tallyDiff = 0;

    if (Input.GetMouseButton(0) && !disableTouchToEnd)
    {
      // Setting enabled to false runs OnDisable, which writes the end value, and OnTally receives
      // 0 for this frame.
      enabled = false;
      tallyDiff = 0;
    }
    else
    {
      int initialValue = Mathf.RoundToInt(currentValue);
      int newValue = Mathf.RoundToInt(currentValue + amountPerFrame);

      currentValue += amountPerFrame;

      // Completion compares the absolute values of the current and end values, each capped at
      // MAX_NUMBER. The final diff is the gap from the previous shown value, so end 600 after 597
      // reports 3.
      if (Mathf.Abs(Mathf.Min(currentValue, NumberFormatTool.MAX_NUMBER)) >= Mathf.Abs(Mathf.Min(endValue, NumberFormatTool.MAX_NUMBER)))
      {
        enabled = false;
        tallyDiff = Mathf.Min(endValue, NumberFormatTool.MAX_NUMBER) - Mathf.RoundToInt(Mathf.Min(currentValue - this.amountPerFrame, NumberFormatTool.MAX_NUMBER));
      }
      else
      {
        string newText = prefix + NumberFormatTool.FormattedNumber(Mathf.RoundToInt(currentValue)) + suffix;
        if (isTK2D)
        {
          textMesh.text = newText;
          textMesh.Commit();
        }
        else
        {
          label.text = newText;
        }

        // Reports how many whole units the shown value rose this frame. A step from 12.4 to 17.4
        // rounds 12 to 17 and gives 5.
        tallyDiff = Mathf.RoundToInt(Mathf.Min(currentValue, NumberFormatTool.MAX_NUMBER)) - Mathf.RoundToInt(Mathf.Min(currentValue - this.amountPerFrame, NumberFormatTool.MAX_NUMBER));

        // The sound plays only when the rounded value actually increased, so small fractional
        // steps and falling counts stay silent.
        if (framesSinceTallySound >= framesBetweenTallySounds && newValue > initialValue)
        {
          BPRSoundManager.instance.PlaySound(Constants.instance.TALLY_SOUND, tallyVolume);
          framesSinceTallySound = 0;
        }
      }
    }

    if (OnTally != null)
    {
      OnTally(tallyDiff);
    }
  }
}
