namespace LpClient
{

    using UnityEngine;

    //Added "ExecuteInEditMode" so that the rotation also takes place in the editor and isn't executed only at game start
    [ExecuteInEditMode]
    public class AlignWithCamera : MonoBehaviour
    {
        void Start()
        {
            if (Camera.main != null)
            {
                AlignGlobalRotation(transform);
            }
        }

        public static void AlignGlobalRotation(Transform targetTransform)
        {
            // Copies the world rotation exactly, so the object faces the same way the camera does.
            targetTransform.rotation = Camera.main.transform.rotation;
        }

        public static void AlignLocalRotation(Transform targetTransform)
        {
            // Assigns the camera's world rotation as a local rotation; it matches only when the
            // parent is unrotated.
            targetTransform.localRotation = Camera.main.transform.rotation;
        }
    }
}
