/*
 * FastObject caches its own transform and game object in Awake. PoolObject builds on it with
 * Recycle, which runs an overridable Reset hook before handing the game object to the shared
 * PrefabPoolManager.
 */
using System;
using LpClient.Utility.Generic;
using UnityEngine;


namespace LpClient.Utility.Pooling
{
public abstract class FastObject : MonoBehaviour
{
    [NonSerialized]
    public Transform CachedTransform;

    [NonSerialized]
    public GameObject CachedGameObject;

 
    protected virtual void Awake()
    {
        CachedTransform = transform;
        CachedGameObject = gameObject;
    }
}

public abstract class PoolObject : FastObject
{
    protected virtual void Reset() {}

    public void Recycle()
    {
        Reset();

        SingletonMonoBehaviourSimple<PrefabPoolManager>.Instance.Recycle(CachedGameObject);
    }
}
}
