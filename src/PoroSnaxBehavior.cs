using UnityEngine;

/// <summary>
/// The glittering state a poro gets from a poro snax: while enabled a pooled glitter effect rides on
/// the poro, it runs as a slow poro, a bump moves its whole row, and its catch pays double gold.
/// </summary>
public class PoroSnaxBehavior : MonoBehaviour
{
    private Transform poroTransform;
    private RunAwayFromPlayerBehavior run;
    private GameObjectPool effectPool;
    private GameObject effect;

    void Awake()
    {
        poroTransform = transform;
        run = GetComponent<RunAwayFromPlayerBehavior>();
    }

    void OnEnable()
    {
        if (effectPool == null)
        {
            effectPool = PrefabManager.instance.ObjectPool("poroSnaxEffect");
        }

        effect = effectPool.Spawn(poroTransform.position, Quaternion.identity);
        Transform effectTr = effect.transform;
        effectTr.parent = poroTransform;
        // Just in front of the poro.
        effectTr.localPosition = new Vector3(0f, 0f, -0.00001f);

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

        // return to pool
        if (effect != null && effectPool != null)
        {
            effectPool.Unspawn(effect);
        }
        effect = null;
    }

    /// <summary>
    /// While the poro runs its own lane, the run holds it a slow poro's pace ahead of the track (its
    /// negative time); this pulls it back twice that, so it comes at the player at a slow poro's pace.
    /// </summary>
    void SoftUpdate(GameObject dispatcher)
    {
        if (run.enabled && !run.matchPlayer && !run.matchCamera && !run.isRunningOffScreen)
        {
            float pace = 3f / Constants.instance.SLOW_TIME_ON_SCREEN * (SpeedManager.instance.currentSpeed / SpeedManager.instance.summonersRiftBaseSpeed);
            poroTransform.Translate(-2f * pace * Time.deltaTime, 0f, 0f);
        }
    }
}
