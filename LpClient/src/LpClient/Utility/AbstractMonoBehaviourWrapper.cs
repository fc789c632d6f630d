/*
 * Base for plain classes built around a MonoBehaviour: the constructor stores it in a protected
 * field for subclasses to use.
 */
using UnityEngine;

namespace LpClient.Utility
{
    public abstract class AbstractMonoBehaviourWrapper
    {
        protected MonoBehaviour _monoBehaviour;

        public AbstractMonoBehaviourWrapper(MonoBehaviour monoBehaviour)
        {
            _monoBehaviour = monoBehaviour;
        }
    }
}
