using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stacks maxArmors pooled armor pieces on the poro on enable; topArmor is the outermost piece left,
/// or null once every piece is gone. OnDisable returns the remaining pieces to the pool.
/// </summary>
public class ArmoredPoroBehavior : MonoBehaviour
{
    public int maxArmors;
    [HideInInspector]
    public GameObject topArmor;

    private Transform poroTransform;
    private GameObjectPool armorPool;
    private List<GameObject> armors;

    void Awake()
    {
        poroTransform = transform;
        armors = new List<GameObject>();
    }

    void OnEnable()
    {
        if (armorPool == null)
        {
            armorPool = PrefabManager.instance.ObjectPool("poroArmor");
        }

        for (int i = 0; i < maxArmors; i++)
        {
            GameObject armor = armorPool.Spawn(poroTransform.position, Quaternion.identity);
            Transform armorTr = armor.transform;
            armorTr.parent = poroTransform;
            // Each piece sits just in front of the one below it.
            armorTr.localPosition = new Vector3(0f, 0f, -0.00001f * (i + 1));
            armorTr.localScale = Vector3.one;
            armors.Add(armor);
        }
        topArmor = armors.Count > 0 ? armors[armors.Count - 1] : null;
    }

    void OnDisable()
    {
        // return to pool
        for (int i = 0; i < armors.Count; i++)
        {
            armorPool.Unspawn(armors[i]);
        }
        armors.Clear();
        topArmor = null;
    }

    /// <summary>
    /// Drops the top piece from the stack without destroying it; the callers pass it to
    /// DestroyArmor next.
    /// </summary>
    public void RemoveTopArmor()
    {
        armors.Remove(topArmor);
        topArmor = armors.Count > 0 ? armors[armors.Count - 1] : null;
    }

    /// <summary>
    /// Leaves an explosion where the piece was and returns the piece to its pool.
    /// </summary>
    public void DestroyArmor(GameObject armor)
    {
        armor.transform.parent = null;

        GameObject explosion = PrefabManager.instance.ObjectPool("poroArmorExplosion").Spawn(armor.transform.position, Quaternion.identity);
        explosion.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;

        armorPool.Unspawn(armor);
    }
}
