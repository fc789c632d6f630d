using UnityEngine;

namespace LpClient.CombatProto
{
    public class SelfResetRotation : MonoBehaviour
    {
        // Update is called once per frame
        private void Update()
        {
            // Cancels any rotation inherited from the parent each frame, so the object stays
            // upright.
            transform.rotation = Quaternion.identity;
        }
    }
}
