/*
 * Raises OnMouseReleased when Unity reports a mouse-up on this object's collider; the empty
 * default handler lets it fire with no subscribers.
 */
using UnityEngine;

namespace LpClient.CombatProto
{
    public class MouseUpListener : MonoBehaviour
    {
        public delegate void MouseEvent();

        public event MouseEvent OnMouseReleased = () => { };

        private void OnMouseUp()
        {
            OnMouseReleased();
            print("hi");
        }
    }
}
