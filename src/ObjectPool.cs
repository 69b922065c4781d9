using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive instances of prefabs under one parent, keyed by name. Each instance carries a
/// PooledObjectMonoExtension with its key so it can be handed back.
/// </summary>
public class ObjectPool
{
    static ObjectPool instance;

    Transform parent;
    readonly Dictionary<string, string> resourcePaths = new Dictionary<string, string>();
    readonly Dictionary<string, Queue<GameObject>> pools = new Dictionary<string, Queue<GameObject>>();

    public static ObjectPool GetInstance()
    {
        if (instance == null)
            instance = new ObjectPool();
        return instance;
    }

    /// <summary>
    /// Starts an empty pool under parent; anything registered before is forgotten.
    /// </summary>
    public void Init(Transform parent)
    {
        this.parent = parent;
        resourcePaths.Clear();
        pools.Clear();
    }

    /// <summary>
    /// Makes count instances of the Resources prefab at resourcePath. A key registered already is left as it is.
    /// </summary>
    public void RegisterObject(string key, string resourcePath, int count)
    {
        if (resourcePaths.ContainsKey(key))
            return;
        resourcePaths[key] = resourcePath;
        pools[key] = new Queue<GameObject>();
        for (int i = 0; i < count; i++)
            pools[key].Enqueue(Create(key));
    }

    /// <summary>
    /// An inactive instance, still under the pool. A new one is made when none is free; an
    /// unregistered key is loaded from Resources under the same path.
    /// </summary>
    public GameObject GetObject(string key)
    {
        RegisterObject(key, key, 0);
        var pool = pools[key];
        while (pool.Count > 0)
        {
            var go = pool.Dequeue();
            if (go != null)
                return go;
        }
        return Create(key);
    }

    public void ReturnObject(GameObject go)
    {
        string key = go.GetComponent<PooledObjectMonoExtension>().GetKey();
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        RegisterObject(key, key, 0);
        pools[key].Enqueue(go);
    }

    GameObject Create(string key)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(resourcePaths[key]));
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        var pooled = go.GetComponent<PooledObjectMonoExtension>();
        if (pooled == null)
            pooled = go.AddComponent<PooledObjectMonoExtension>();
        pooled.SetKey(key);
        return go;
    }
}
