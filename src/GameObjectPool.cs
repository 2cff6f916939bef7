using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reusable copies of one prefab. Spawn hands out an inactive copy (or a new one) placed and
/// activated; Unspawn deactivates it for reuse. A copy keeps its components' state between uses,
/// and its name keeps Unity's "(Clone)" suffix. Copies are scene objects: those destroyed with a
/// scene are forgotten and replaced by new ones when needed.
/// </summary>
public class GameObjectPool
{
    private GameObject prefab;
    private List<GameObject> inactive = new List<GameObject>();
    private List<GameObject> active = new List<GameObject>();

    public GameObjectPool(GameObject prefab)
    {
        this.prefab = prefab;
    }

    public GameObject GetPrefab()
    {
        return prefab;
    }

    public GameObject Spawn()
    {
        return Spawn(prefab.transform.position);
    }

    public GameObject Spawn(Vector3 position)
    {
        return Spawn(position, prefab.transform.rotation);
    }

    public GameObject Spawn(Vector3 position, Quaternion rotation)
    {
        return Spawn(position, rotation, Vector3.zero);
    }

    /// <summary>
    /// A zero scale keeps the prefab's scale. The parent is set first, so position is in world
    /// space; the copy is activated last, with everything in place for its OnEnable.
    /// </summary>
    public GameObject Spawn(Vector3 position, Quaternion rotation, Vector3 scale, Transform parent = null)
    {
        GameObject obj = null;
        while (obj == null && inactive.Count > 0)
        {
            obj = inactive[inactive.Count - 1];
            inactive.RemoveAt(inactive.Count - 1);
        }
        if (obj == null)
        {
            obj = NewCopy();
        }

        Transform objTransform = obj.transform;
        objTransform.parent = parent;
        objTransform.position = position;
        objTransform.rotation = rotation;
        objTransform.localScale = (scale == Vector3.zero) ? prefab.transform.localScale : scale;

        active.Add(obj);
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// Unspawning a copy twice (an OnDisable that unspawns its own object) keeps it once.
    /// </summary>
    public void Unspawn(GameObject obj)
    {
        active.Remove(obj);
        obj.SetActive(false);
        if (!inactive.Contains(obj))
        {
            inactive.Add(obj);
        }
    }

    public void UnspawnAll()
    {
        List<GameObject> spawned = new List<GameObject>(active);
        for (int i = 0; i < spawned.Count; i++)
        {
            if (spawned[i] != null)
            {
                Unspawn(spawned[i]);
            }
        }
        active.Clear();
    }

    /// <summary>
    /// Destroys every copy, spawned or not. The pool stays usable and makes new copies.
    /// </summary>
    public void DestroyPool()
    {
        for (int i = 0; i < active.Count; i++)
        {
            if (active[i] != null)
            {
                Object.Destroy(active[i]);
            }
        }
        for (int i = 0; i < inactive.Count; i++)
        {
            if (inactive[i] != null)
            {
                Object.Destroy(inactive[i]);
            }
        }
        active.Clear();
        inactive.Clear();
    }

    /// <summary>
    /// The copy is made from the prefab while the prefab is inactive, so it starts inactive and
    /// gets no Awake or OnEnable before Spawn places it.
    /// </summary>
    private GameObject NewCopy()
    {
        bool prefabActive = prefab.activeSelf;
        prefab.SetActive(false);
        GameObject obj = Object.Instantiate(prefab) as GameObject;
        prefab.SetActive(prefabActive);
        return obj;
    }
}
