/*
 * A singleton that routes spawning and recycling to one PrefabPool per prefab. Pools under this
 * object are registered at Awake, keyed by the prefab's instance ID and, when flagged, by the type
 * of the prefab's first MonoBehaviour. Other prefabs get a pool created on first spawn. Each
 * spawned object's instance ID is mapped to its pool, so Recycle can return the object without
 * being told the prefab.
 */
using System;
using System.Collections.Generic;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Utility.Pooling
{
public class PrefabPoolManager : SingletonMonoBehaviourSimple<PrefabPoolManager>
{
    /// <summary>
    /// Keyed by the prefab's GetInstanceID.
    /// </summary>
    private Dictionary<int, PrefabPool> _prefabPools;
    /// <summary>
    /// Maps a spawned object's instance ID to the pool it came from. Entries are added on first
    /// spawn and never removed.
    /// </summary>
    private Dictionary<int, PrefabPool> _instanceIds;
    private Dictionary<Type, PrefabPool> _poolTypes;



    protected override void Awake()
    {
        base.Awake();
        _prefabPools = new Dictionary<int, PrefabPool>();
        _instanceIds = new Dictionary<int, PrefabPool>();
        _poolTypes = new Dictionary<Type, PrefabPool>();
        InitializeExistingPools();
    }
    private void InitializeExistingPools()
    {

        //add existing prefab pools
        var pools = GetComponentsInChildren<PrefabPool>();
        foreach (var pool in pools)
        {
            // Each child pool must have ObjectPrefab set. Two pools with the same prefab, or two
            // flagged pools with the same type, make Dictionary.Add throw.
            var prefabId = pool.ObjectPrefab.GetInstanceID();

            // Child pools get a 10-second cleanup interval, unlike the 60-second default used for
            // pools created on demand.
            pool.Initialize(true, 10f);
            _prefabPools.Add(prefabId, pool);


            if (pool.InitializeType)
            {
                if (pool.ObjectType != null)
                {
                    _poolTypes.Add(pool.ObjectType, pool);
                }
            }

            // Prewarming runs as a coroutine, so the pool fills over the following frames.
            pool.FillThePool();
        }
    }

    /// <summary>
    /// Only finds pools registered by type, that is, child pools with InitializeType set whose
    /// prefab's first MonoBehaviour is exactly T. Otherwise it returns null.
    /// </summary>
    public GameObject Spawn<T>()
    {

        GameObject result = null;

        var pool = GetPrefabPool<T>();
        if (pool != null)
            result =  Spawn(pool);

        return result;

    }

    public T SpawnType<T>(GameObject prefab) where T:class
    {
        var result = Spawn(prefab);

        // Null when the spawned object has no component of type T.
        if (result != null)
            return result.GetComponent<T>();
        return null;
    }


    public T SpawnType<T>() where T : class
    {
        var result = Spawn<T>();

        if (result != null)
            return result.GetComponent<T>();
        return null;
    }

    public PrefabPool GetPrefabPool<T>()
    {
        Type t = typeof (T);
        return _poolTypes.ContainsKey(t) ? _poolTypes[t] : null;
    }


    public GameObject Spawn(GameObject prefab)
    {

        var prefabId = prefab.GetInstanceID();


        PrefabPool pool;
        _prefabPools.TryGetValue(prefabId, out pool);



        // An unknown prefab gets a new pool object parented under this manager with 60-second
        // auto-cleanup. That pool is not prewarmed.
        if (pool == null)   // create and fill pool based on prefab id
        {
            var poolDef = new GameObject(prefab.name);
            poolDef.transform.SetParent(transform, false);
            pool = poolDef.AddComponent<PrefabPool>();
            pool.Initialize(prefab);
            _prefabPools.Add(prefabId, pool);

        }

        var result = Spawn(pool);


        return result;
    }


    private GameObject Spawn(PrefabPool prefabPool)
    {
        var result = prefabPool.Spawn();

        var instanceId = result.GetInstanceID();
        // Pooled objects are reused, so the same instance ID comes back. This check keeps Add from
        // throwing on it.
        if (!_instanceIds.ContainsKey(instanceId))
            _instanceIds.Add(instanceId, prefabPool);

        return result;
    }

    /// <summary>
    /// Spawns from the transform's game object but does not return the result.
    /// </summary>
    public void Spawn(Transform prefab)
    {
        Spawn(prefab.gameObject);
    }

    public void Recycle(GameObject instance)
    {

        if (instance != null)
        {
            var instanceId = instance.GetInstanceID();

            PrefabPool pool;
            _instanceIds.TryGetValue(instanceId, out pool);

            // Objects not spawned through this manager are destroyed rather than pooled.
            if (pool != null)
            {
                pool.Recycle(instance);
            }
            else
            {
                //if no pool found, just destroy object
                Destroy(instance);
            }
        }


    }



    public void Recycle(Transform instance)
    {
        Recycle(instance.gameObject);


    }

}
}
