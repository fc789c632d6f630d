/*
 * Turns dragging a press off the button into a click. When the press that began on this object
 * drags out of it, the UIButton is sent an OnClick message.
 */
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class NGUIButtonDragClickSticky : MonoBehaviour
    {

        private UIButton button;
        
        public NGUIButtonDragClickSticky()
		{
			
		}

        void Awake()
        {
            button = GetComponent<UIButton>();
        }

        void OnDragOver()
        {
        }

        void OnDragOut()
        {
            if (UICamera.currentTouch.pressed == gameObject)
            {
                button.SendMessage("OnClick");
            }
        }
    }
}
