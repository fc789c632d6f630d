/*
 * Puts this object at the world origin once, when Start runs.
 */
using UnityEngine;

namespace LpClient.CombatProto
{
    public class MoveToOrigin : MonoBehaviour
    {
        private void Start()
        {
            transform.position = Vector3.zero;
        }
    }
}
