/*
 * Three generic bases give a MonoBehaviour subclass one shared static instance, and they differ in
 * how that instance is found. The first creates a new game object on first read, lets Awake claim
 * the slot and destroys later duplicates. The second records whichever instance woke last and
 * never creates one. The third only creates on demand. Each closed generic type T has its own
 * static slot.
 */
using UnityEngine;

namespace LpClient.Utility.Generic
{
public class SingletonMonobehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;
 

    /// <summary>
    /// Reading Instance while the slot is empty builds a new game object named after T and adds a T
    /// component to it.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject singleton = new GameObject("(singleton) " + typeof(T));
                _instance = singleton.AddComponent<T>();
            }
            return _instance;
        }
        // Keeps the first instance. Any later one that reaches the setter has its whole game
        // object destroyed, not just the component.
        private set
        {
            if (_instance != null)
            {
                Destroy(value.gameObject);
            }
            else
            {
                _instance = value;
            }
        }
    }

    protected virtual void Awake()
    {
        Instance = GetComponent<T>();
    }

    /// <summary>
    /// Clears the slot only when the current holder is destroyed, so destroying a rejected
    /// duplicate leaves the kept instance in place.
    /// </summary>
    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}

public class SingletonMonobehaviourAwake<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    /// <summary>
    /// Overwrites unconditionally, so the most recently awakened instance wins, and Instance stays
    /// null until one wakes.
    /// </summary>
    protected virtual void Awake()
    {
        _instance = GetComponent<T>();
    }
}

public class SingletonMonobehaviourReadOnly<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;
 

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject singleton = new GameObject("(singleton) " + typeof(T));
                _instance = singleton.AddComponent<T>();
            }
            return _instance;
        }
    }
}
}
