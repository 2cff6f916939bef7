using UnityEngine;

/// <summary>
/// One of the two press areas of the game screen ("upper left hemisphere" and "lower left
/// hemisphere"), pressed through NGUI. Held longer than maxTapTime, it moves the player up (upper
/// area) or down (lower area) while the player can move; released sooner, the press is a tap and
/// throws the grab if the player can grab.
/// </summary>
public class PressingHemisphereClickScript : MonoBehaviour
{
    public float maxTapTime;

    private bool isUpper;
    private bool isPressed;
    private float timePressed;

    void Awake()
    {
        isUpper = name.Contains("upper");
    }

    void OnEnable()
    {
        isPressed = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        isPressed = false;
    }

    void OnPress(bool pressed)
    {
        if (!enabled)
        {
            return;
        }

        if (pressed)
        {
            isPressed = true;
            timePressed = 0f;
        }
        else if (isPressed)
        {
            isPressed = false;
            if (timePressed <= maxTapTime && ControlsManager.PlayerCanGrab())
            {
                PlayerAnimationController.instance.PlayGrabAnimation();
            }
        }
    }

    void SoftUpdate(GameObject dispatcher)
    {
        if (isPressed)
        {
            timePressed += Time.deltaTime;
            if (timePressed > maxTapTime && ControlsManager.PlayerCanMove())
            {
                PlayerMovementBehavior movement = ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>();
                if (isUpper)
                {
                    movement.MoveUp();
                }
                else
                {
                    movement.MoveDown();
                }
            }
        }
    }
}
