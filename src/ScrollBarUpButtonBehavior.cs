/*
 * Moves a sibling scroll bar's value down while this button is held, at most once per
 * timeBetweenMovements seconds. It runs through the soft-pause update handler, which is registered
 * only while the button is enabled.
 */
using UnityEngine;

public class ScrollBarUpButtonBehavior : MonoBehaviour
{
  public float valuePerSecond;
  public float timeBetweenMovements;

  private UIScrollBar scrollBar;
  private bool shouldMove = false;
  private bool canMove = true;
  private float currentTime = 0;

  void Awake()
  {
    scrollBar = transform.parent.FindChild("scroll bar").GetComponent<UIScrollBar>();
  }

  void OnEnable()
  {
    shouldMove = false;
    canMove = true;
    SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
  }

  void OnDisable()
  {
    SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
  }

  void SoftUpdate(GameObject e)
  {
    if (shouldMove && canMove)
    {
      // Each move subtracts one frame's worth of valuePerSecond, so 0.5 at a delta of 0.02 s gives
      // 0.01. Movement is then locked until the cooldown passes.
      scrollBar.value -= valuePerSecond*Time.deltaTime;
      canMove = false;
      currentTime = 0;
    }

    // With a negative timeBetweenMovements the lock is never lifted, so only one move happens per
    // enable.
    if (!canMove && timeBetweenMovements >= 0)
    {
      currentTime += Time.deltaTime;
      if (currentTime >= timeBetweenMovements)
      {
        canMove = true;
      }
    }
  }

  void OnPress(bool isDown)
  {
    if (isDown)
    {
      BPRSoundManager.instance.PlaySound(Constants.instance.MENU_BUTTON_CLICK_SOUND);
    }

    shouldMove = isDown;
  }
}
