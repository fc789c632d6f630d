/*
 * Popup body that sets its message text and changes its sprite's alpha while keeping the RGB.
 */
using UnityEngine;

namespace LpClient.UIRevamped.EventInfo
{
    public class PopupExtraInfo : MonoBehaviour
    {
        public UILabel Message;
        public UISprite UiSprite;

        public void SetMessage(string message)
        {
            Message.text = message;
        }

        public void SetTransparency(float transparency)
        {
            UiSprite.color = new Color(UiSprite.color.r, UiSprite.color.g, UiSprite.color.b, transparency);
        }
    }
}
