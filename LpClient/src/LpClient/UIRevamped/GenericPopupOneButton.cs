/*
 * Popup with a title, a message and an accept button, created and filled by PopupSpawner.
 */
using UnityEngine;

namespace LpClient.UIRevamped
{
    public class GenericPopupOneButton : DisplayerCallee 
    {
        public UILabel TitleLabel;
        public UILabel MessageLabel;
        public UILabel AcceptButtonLabel;
        public UIButton AcceptButton;
        public Transform ClosingOverlay;

        /// <summary>
        /// Mirrors whether the ClosingOverlay object is active; PopupSpawner turns it off for
        /// popups whose accept button reloads the game.
        /// </summary>
        public bool IsClosingOverlayEnabled
        {
            get { return ClosingOverlay.gameObject.activeSelf; }
            set { ClosingOverlay.gameObject.SetActive(value); }
        }

        /// <summary>
        /// A null title or message, or a null or empty button text, keeps the prefab's text; an
        /// empty title or message still clears it.
        /// </summary>
        public void InitPopup(string title, string message, string acceptButtonText)
        {
            if (title != null)
                TitleLabel.text = title;

            if (message != null)
                MessageLabel.text = message;

            if (!string.IsNullOrEmpty(acceptButtonText))
                AcceptButtonLabel.text = acceptButtonText;
        }

        public void DestroyPopup()
        {
            NGUITools.Destroy(gameObject);
        }
    }
}
