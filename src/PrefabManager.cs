using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The object pools of the game, one per prefab, by prefab name (without "(Clone)"). Initialize
/// loads the prefabs listed in AssetBundleManifest; a name outside the list gets its pool the
/// first time it is asked for. A name with no prefab gets no pool (null).
/// </summary>
public class PrefabManager : MonoBehaviour
{
    private static PrefabManager mInstance;
    public static PrefabManager instance { get { return mInstance; } }

    private Dictionary<string, GameObjectPool> pools = new Dictionary<string, GameObjectPool>();
    private int numPrefabsLoaded;

    void Awake()
    {
        mInstance = this;
    }

    public void Initialize()
    {
        numPrefabsLoaded = 0;
        for (int i = 0; i < AssetBundleManifest.assetNames.Length; i++)
        {
            for (int j = 0; j < AssetBundleManifest.assetNames[i].Length; j++)
            {
                ObjectPool(AssetBundleManifest.assetNames[i][j]);
                numPrefabsLoaded++;
            }
        }
    }

    /// <summary>
    /// 0 to 1: the share of AssetBundleManifest's prefabs loaded so far.
    /// </summary>
    public float PercentageLoaded()
    {
        return (float)numPrefabsLoaded / AssetBundleManifest.NumPrefabs();
    }

    public GameObjectPool ObjectPool(string prefabName)
    {
        GameObjectPool pool;
        if (!pools.TryGetValue(prefabName, out pool))
        {
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab != null)
            {
                pool = new GameObjectPool(prefab);
                pools.Add(prefabName, pool);
            }
        }
        return pool;
    }

    /// <summary>
    /// Destroys the copies of every prefab of the named bundle and drops their pools; asking for
    /// one of them again builds a new pool.
    /// </summary>
    public void ClearPoolsForBundle(string bundleName)
    {
        int bundle = System.Array.IndexOf(AssetBundleManifest.bundleNames, bundleName);
        string[] names = AssetBundleManifest.assetNames[bundle];
        for (int i = 0; i < names.Length; i++)
        {
            GameObjectPool pool;
            if (pools.TryGetValue(names[i], out pool))
            {
                pool.DestroyPool();
                pools.Remove(names[i]);
            }
        }
    }
}
