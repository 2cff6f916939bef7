/*
 * Brackets one charging sequence. On the first tick after enabling, it ensures the shield is on
 * and enables AnnieChargingBehavior. It then waits for isReadyToEnd, set by AnnieChargingBehavior,
 * before asking AnnieBossManager for the next action and disabling itself, which also stops
 * charging.
 */
using UnityEngine;

public class AnnieMoltenShieldChargeBehavior : MonoBehaviour
{
    public bool isReadyToEnd;

    private AnnieMoltenShieldBehavior shield;
    private AnnieChargingBehavior charge;

    private bool isStarted;

    void Awake()
    {
        shield = GetComponent<AnnieMoltenShieldBehavior>();
        charge = GetComponent<AnnieChargingBehavior>();
    }

    void OnEnable()
    {
        // Charging is kept off until the first SoftUpdate so it only starts once this behavior is
        // registered and ticking.
        charge.enabled = false;
        isStarted = false;
        isReadyToEnd = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        if (charge != null)
            charge.enabled = false;
        // Cleared on disable as well as on enable, so a stale signal cannot end the next sequence
        // early.
        isReadyToEnd = false;
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (!isStarted)
        {
            if (!shield.isOn)
            {
                shield.isOn = true;
            }
            isStarted = true;
            charge.enabled = true;
        }
        else if (isReadyToEnd)
        {
            AnnieBossManager.instance.SetNewAction();
            this.enabled = false;
        }
    }
}
