/*
 * Forwards a press to OnButtonPressed; the empty default handler keeps the event non-null when
 * nothing has subscribed.
 */
using UnityEngine;

namespace LpClient.Combat.UI
{
    public class GenericButton : MonoBehaviour
    {
        public delegate void ButtonEvent();
        public event ButtonEvent OnButtonPressed = () => {};

        public void OnButtonPress()
        {
            OnButtonPressed();
        }
	}
}
