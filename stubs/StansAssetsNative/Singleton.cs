// Stand-in for the SA.Common core of Stan's Assets native plugins (iOS Native, Android Native):
// the MonoBehaviour singleton pattern and the plain operation result.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        _instance = go.AddComponent<T>();
                        DontDestroyOnLoad(go);
                    }
                }
                return _instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    public class Result
    {
        public Result() { }

        public Result(string error)
        {
            Error = error;
        }

        public string Error { get; private set; }

        public bool IsSucceeded
        {
            get { return Error == null; }
        }

        public bool IsFailed
        {
            get { return Error != null; }
        }
    }
}
