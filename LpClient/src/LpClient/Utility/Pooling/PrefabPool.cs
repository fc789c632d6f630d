using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LpClient.Utility.Pooling
{
/// <summary>
/// Pool for one prefab: keeps inactive instances on a stack and tracks the spawned ones so
/// RecycleAll can return them.
/// </summary>
public class PrefabPool : MonoBehaviour
{
    public bool InitializeType;
    public GameObject ObjectPrefab;

    [Header("Pool size")]
    public int PoolSizeLimit;
    public int PrewarmSize;

    [Header("Pool size tracking")]
    public int PoolSize;

    public int ProducedObjects;

    public int PeakDemand;

    public bool UseAutoCleanup {get; set;}

    private  Stack<GameObject> _instancesPool;
    private  HashSet<GameObject> _producedInstances;
    private float _autoCleanUpFrequency;

    private Type _objectType;

    /// <summary>
    /// Setting this restarts the repeating cleanup, and CancelInvoke cancels every other Invoke on
    /// this component as well.
    /// </summary>
    public float AutoCleanUpFrequency
    {
        get { return _autoCleanUpFrequency; }
        set
        {
            _autoCleanUpFrequency = value;
            CancelInvoke();
            InvokeRepeating("AutoCleanup", 0, _autoCleanUpFrequency);

        }
    }

    //Intialize pool with ObjectPrefab. Autocleanup every autoCleanUpFrequency : 60 seconds by default
    public void Initialize(GameObject prefab, bool useAutoCleanUp = true, float autoCleanUpFrequency = 60.0f)
    {
        ObjectPrefab = prefab;
        Initialize(useAutoCleanUp, autoCleanUpFrequency);
    }

    /// <summary>
    /// Must run before Spawn or Recycle, because it creates the collections those calls use.
    /// </summary>
    public void Initialize(bool useAutoCleanUp = true, float autoCleanUpFrequency = 60.0f)
    {
        _instancesPool = new Stack<GameObject>();
        _producedInstances = new HashSet<GameObject>();
        UseAutoCleanup = useAutoCleanUp;
        AutoCleanUpFrequency = autoCleanUpFrequency;

    }


    //grab object from pool or create one if pool is empty
    public GameObject Spawn()
    {
        GameObject instance;
        if (_instancesPool.Count > 0)
        {
            instance = _instancesPool.Pop();
            // Pooled instances are reactivated; new ones come from the prefab as it is.
            instance.SetActive(true);
        }
        else
        {
            instance = (GameObject)Instantiate(ObjectPrefab, Vector3.zero, Quaternion.identity);
        }

        // Tracks live instances so cleanup and prewarm can count them.
        _producedInstances.Add(instance);

        return instance;
    }
    //destroy or recycle instance, depending on policy
    public void Recycle(GameObject instance)
    {

        if (instance != null)
        {
            instance.SetActive(false);
            // Parks the instance under the pool so it is not destroyed together with its old
            // parent.
            instance.transform.SetParent(transform, false);
            _instancesPool.Push(instance);
            _producedInstances.Remove(instance);
        }
    }

    public void RecycleAll()
    {
        // Clears the set only after the loop, because removing items during the foreach would
        // break the enumeration.
        foreach (var instance in _producedInstances)
        {
            instance.SetActive(false);
            instance.transform.SetParent(transform, false);
            _instancesPool.Push(instance);
        }

        _producedInstances.Clear();
    }

    public Type ObjectType
    {
        get
        {
            // Caches the type of the prefab's first MonoBehaviour; stays null, and is looked up
            // again, if the prefab has none.
            if (_objectType == null)
            {
                var mb = ObjectPrefab.GetComponent<MonoBehaviour>();
                if (mb != null)
                {
                    _objectType = mb.GetType();
                }
            }
            return _objectType;
        }
    }

    //Clean up destroyed objects if they can't be reused at the moment
    private void AutoCleanup()
    {
        if (UseAutoCleanup)
        {
            StartCoroutine(AutoCleanupCoroutine());
        }
    }

    private IEnumerator AutoCleanupCoroutine()
    {

        // Destroys one idle instance per frame until the total is within PoolSizeLimit; instances
        // in use are never destroyed.
        while (_instancesPool.Count + _producedInstances.Count > PoolSizeLimit)
        {
            if (_instancesPool.Count > 0)
            {
                var obj = _instancesPool.Pop();
                Destroy(obj.gameObject);
                yield return null;
            }
            else
            {
                yield break;
            }
        }
    }


    // Pools shall be created if there is a need for high spawn frequency
    // It shall be developers responsibility to find out how many items are needed ideally if the pool is a single instance
    // However, if you have proper pool size tracking and track peaks on the server, 
    // it should be easy to adjust the needed parameters in a data-driven way to ensure player experience

    public void FillThePool()
    {
        StartCoroutine(FillThePoolCoroutine());
    }
    private IEnumerator FillThePoolCoroutine()
    {
        // Instantiates in batches of 10 per frame until the idle and live instances together reach
        // PrewarmSize, so the result can overshoot by up to 9.
        while (_instancesPool.Count < PrewarmSize - _producedInstances.Count)
        {
            for (var i = 0; i < 10; i++)
            {
                var instance = (GameObject)Instantiate(ObjectPrefab, Vector3.zero, Quaternion.identity);
                Recycle(instance);
            }

            yield return null;
        }
    }
}
}
