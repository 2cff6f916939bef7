using UnityEngine;

/// <summary>
/// The glittering state a poro gets from a poro snax: while enabled a pooled glitter effect rides on
/// the poro, it runs as a slow poro, a bump moves its whole row, and its catch pays double gold.
/// </summary>
public class PoroSnaxBehavior : MonoBehaviour
{
    private Transform poroTransform;
    private GameObjectPool effectPool;
    private GameObject effect;

    void Awake()
    {
        poroTransform = transform;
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
    }

    void OnDisable()
    {
        // return to pool
        if (effect != null && effectPool != null)
        {
            effectPool.Unspawn(effect);
        }
        effect = null;
    }
}
