using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lulu's magic shield: stacks numShields pooled shield layers on the poro on enable; topShield is
/// the outermost layer left, or null once every layer is broken. A poro is shielded once per spawn.
/// </summary>
public class ShieldedPoroBehavior : MonoBehaviour
{
    public int numShields;
    [HideInInspector]
    public bool canBeShielded;
    [HideInInspector]
    public GameObject topShield;

    private Transform poroTransform;
    private GameObjectPool shieldPool;
    private List<GameObject> shields;

    void Awake()
    {
        poroTransform = transform;
        shields = new List<GameObject>();
    }

    void OnEnable()
    {
        if (shieldPool == null)
        {
            shieldPool = PrefabManager.instance.ObjectPool("poroShield");
        }

        // PoroSpawn sets it back to true when the poro is reused.
        canBeShielded = false;

        for (int i = 0; i < numShields; i++)
        {
            GameObject shield = shieldPool.Spawn(poroTransform.position, Quaternion.identity);
            Transform shieldTr = shield.transform;
            shieldTr.parent = poroTransform;
            // Each layer sits just in front of the one below it.
            shieldTr.localPosition = new Vector3(0f, 0f, -0.00002f * (i + 1));
            shieldTr.localScale = Vector3.one;
            shields.Add(shield);
        }
        topShield = shields.Count > 0 ? shields[shields.Count - 1] : null;
    }

    void OnDisable()
    {
        // return to pool
        for (int i = 0; i < shields.Count; i++)
        {
            shieldPool.Unspawn(shields[i]);
        }
        shields.Clear();
        topShield = null;
    }

    /// <summary>
    /// Drops the top layer from the stack without destroying it; the callers pass it to
    /// DestroyShield next.
    /// </summary>
    public void RemoveTopShield()
    {
        shields.Remove(topShield);
        topShield = shields.Count > 0 ? shields[shields.Count - 1] : null;
    }

    /// <summary>
    /// Leaves a burst where the layer was, plays the break sound and returns the layer to its pool.
    /// </summary>
    public void DestroyShield(GameObject shield)
    {
        shield.transform.parent = null;

        GameObject explosion = PrefabManager.instance.ObjectPool("poroShieldExplosion").Spawn(shield.transform.position, Quaternion.identity);
        explosion.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;

        shieldPool.Unspawn(shield);

        BPRSoundManager.instance.PlaySound(Constants.instance.PORO_SHIELD_BREAK_SOUND);
    }
}
