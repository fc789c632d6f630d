/*
 * Mirrors whether its button is held, set from the press message NGUI sends, so AmountBox can poll
 * it every frame.
 */
using UnityEngine;

namespace LpClient.GUI.StationRepairUI
{
    public class ButtonPressedListener : MonoBehaviour
    {
        public bool IsPressed { get; set; }

        void Start()
        {
            GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        }

        public void OnPress(bool isPressed)
        {
            IsPressed = isPressed;
        }
    }
}
