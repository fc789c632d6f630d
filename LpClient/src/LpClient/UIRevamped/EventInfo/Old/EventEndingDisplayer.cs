/*
 * Sets its label to the localized event-end text whenever the object is enabled.
 */
using UnityEngine;

using LpClient.Localization;

namespace LpClient.UIRevamped.EventInfo.Old
{
    public class EventEndingDisplayer : MonoBehaviour
    {
        public UILabel EndingInfoLabel;

        private void OnEnable()
        {
            EndingInfoLabel.text = LocalizationManager.Instance.UITexts.EventEnd;
        }
    }
}
