using UnityEngine;

/// <summary>
/// Launches an uppercut minion into the boss, verticalDestinationOffset above the boss's height.
/// On impact it deals Baron Nashor a small hit, then bounces back and falls along bounceCurve for
/// bounceDuration and returns to its pool. With shouldSlowTime, time runs at a fifth of the game's
/// pace until the impact. Only Baron Nashor is hit so: in another boss's fight it turns itself off
/// at once (Lulu's punched Pix flies back into her by its own movement, PixAnimationController).
/// </summary>
public class PunchedMinionMovementBehavior : MonoBehaviour
{
    public float speed;
    public float bounceSpeed;
    public AnimationCurve bounceCurve;
    public float bounceDuration;

    [HideInInspector]
    public float verticalDestinationOffset;
    [HideInInspector]
    public bool shouldSlowTime;
    [HideInInspector]
    public bool hasStartedBounce;

    private Transform myTransform;
    private Transform target;
    private float destinationY;
    private float ySpeed;
    private float bounceY;
    private float currentTime;

    void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        if (BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
        {
            enabled = false;
            return;
        }
        hasStartedBounce = false;
        currentTime = 0f;

        target = BossManager.instance.currentBossObject.transform;
        destinationY = target.position.y + verticalDestinationOffset;
        // The height is reached as the minion reaches the boss.
        ySpeed = Mathf.Abs(destinationY - myTransform.position.y) * speed / (target.position.x - myTransform.position.x);

        if (shouldSlowTime)
        {
            Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        Vector3 position = myTransform.position;
        if (!hasStartedBounce)
        {
            position.x += speed * Time.deltaTime;
            position.y = Mathf.MoveTowards(position.y, destinationY, ySpeed * Time.deltaTime);
            myTransform.position = position;

            if (position.x >= target.position.x)
            {
                hasStartedBounce = true;
                bounceY = position.y;
                if (shouldSlowTime)
                {
                    Time.timeScale = GameManager.instance.gameTimeScale;
                }
                BaronNasherBossManager.instance.TakeSmallHit();
            }
        }
        else
        {
            currentTime += Time.deltaTime;
            position.x -= bounceSpeed * Time.deltaTime;
            position.y = bounceY + bounceCurve.Evaluate(currentTime / bounceDuration);
            myTransform.position = position;

            if (currentTime >= bounceDuration)
            {
                enabled = false;
                PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(gameObject);
            }
        }
    }
}
