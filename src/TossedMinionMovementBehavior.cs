using UnityEngine;

/// <summary>
/// Tosses a caught minion up in an arc in front of the player and holds it there for the uppercut,
/// which turns this off. Several minions tossed at once spread out by horizontalOffsetFactor. The x
/// speed adds to the minion's own track movement; y follows the curve from the height at enable.
/// While tossed, the minion stuns what it hits.
/// </summary>
public class TossedMinionMovementBehavior : MonoBehaviour
{
    public float speed;
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;

    [HideInInspector]
    public float horizontalOffsetFactor;

    private Transform myTransform;
    private float currentTime;
    private float originalY;

    void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        currentTime = 0f;
        originalY = myTransform.position.y;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        float x = myTransform.position.x;
        // Past the duration the minion hangs at the top of the arc.
        if (currentTime < verticalMovementDuration)
        {
            x += speed * horizontalOffsetFactor * Time.deltaTime;
        }
        float curvePoint = Mathf.Min(currentTime / verticalMovementDuration, 1f);
        float y = originalY + verticalMovementCurve.Evaluate(curvePoint);

        myTransform.position = new Vector3(x, y, myTransform.position.z);
    }

    void OnTriggerEnter(Collider trig)
    {
        if (enabled && trig.name.Contains("obstacle hit box"))
        {
            //stun
            StunnedBehavior stun = trig.transform.parent.GetComponent<StunnedBehavior>();
            stun.enabled = true;
        }
    }
}
