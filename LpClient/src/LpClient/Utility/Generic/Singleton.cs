/*
 * Lazy singleton for plain classes: the first read of Instance builds T with its parameterless
 * constructor and later reads return that object. Each closed type, such as Singleton<Foo>, keeps
 * its own _instance, which subclasses can also set or clear.
 */
namespace LpClient.Utility.Generic
{
    /// <summary>
    /// Generic Singleton. Use when creating a singleton that is not a MonoBehaviour.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Singleton<T> where T : class, new()
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }

                return _instance;
            }
        }
    }
}
