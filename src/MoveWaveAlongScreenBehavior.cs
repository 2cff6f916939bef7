using UnityEngine;

/// <summary>
/// The teleport wave of the powerup; sits on the player's "powerup wave" child. Enabled when the
/// powerup is collected, it charges for timeToCharge, then sweeps its trigger right across the screen
/// (poros and minions it touches light their teleport beacons, obstacles break). At the end it
/// returns to the player and hands over to ActivatePowerupBehavior. Rows do not spawn meanwhile.
/// </summary>
public class MoveWaveAlongScreenBehavior : MonoBehaviour
{
    public float timeToCharge;
    public float speed;
    public float distanceToTravel;

    [HideInInspector]
    public bool hasStartedWave;

    private Transform myTransform;
    private Vector3 startLocalPosition;
    private float currentTime;
    private ActivatePowerupBehavior activate;

    void Awake()
    {
        myTransform = transform;
        startLocalPosition = myTransform.localPosition;
        activate = GetComponent<ActivatePowerupBehavior>();
    }

    void OnEnable()
    {
        hasStartedWave = false;
        currentTime = 0f;
        myTransform.localPosition = startLocalPosition;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        if (!hasStartedWave)
        {
            if (currentTime >= timeToCharge)
            {
                hasStartedWave = true;
                currentTime = 0f;
            }
        }
        else
        {
            // Moves relative to the player, so the sweep keeps pace with the run.
            float distance = speed * currentTime;
            myTransform.localPosition = startLocalPosition + new Vector3(distance, 0f, 0f);

            if (distance >= distanceToTravel)
            {
                hasStartedWave = false;
                myTransform.localPosition = startLocalPosition;
                // The activation is on before the wave is off, so rows stay held back.
                activate.enabled = true;
                enabled = false;
            }
        }
    }
}
