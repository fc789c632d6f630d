/*
 * Adds a cancel button to the one-button popup; the shared fields are filled through the base
 * InitPopup, and the cancel text is set only when it is non-empty.
 */
namespace LpClient.UIRevamped
{
    public class GenericPopupTwoButton : GenericPopupOneButton
    {
        public UILabel CancelButtonLabel;
        public UIButton CancelButton;

        public void InitPopup(string title, string message, string okButtonText, string cancelButtonText)
        {
            InitPopup(title, message, okButtonText);

            if (!string.IsNullOrEmpty(cancelButtonText))
                CancelButtonLabel.text = cancelButtonText;
        }
    }
}
