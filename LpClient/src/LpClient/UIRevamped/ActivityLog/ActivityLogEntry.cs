using LpClient.GUI;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped.ActivityLog
{
    /// <summary>
    /// Row in the activity log: the entry's text in its colour, how long ago it happened, and its
    /// action and show-more buttons, which hand presses back through the entry's callbacks.
    /// </summary>
    public class ActivityLogEntry : MonoBehaviour, ICollectionEntry
    {
        public UILabel TextLabel;
        public UILabel TimeLabel;
        public UIButton ActionButton;
        public UILabel ActionButtonLabel;
        public Transform ShowMoreButton;

        [Header("Settings")]
        public Color Positive = Color.green;
        public Color Neutral = Color.white;
        public Color Negative = Color.red;

        private ActivityLogEntryData _data;

        public void DisplayData(object o)
        {
            _data = (ActivityLogEntryData)o;

            TextLabel.text = _data.Text;
            TextLabel.color = _data.Color == ActivityLogColor.Positive ? Positive : _data.Color == ActivityLogColor.Negative ? Negative : Neutral;
            TimeLabel.text = _data.ProcessTime != null ? _data.ProcessTime() : string.Empty;

            ActionButton.gameObject.SetState(_data.IsActionButtonVisible);
            ActionButton.SetIsEnabled(_data.IsActionButtonEnabled);
            ActionButtonLabel.text = _data.ActionButtonText ?? string.Empty;
            ShowMoreButton.SetState(_data.IsShowMoreButtonActive);
        }

        /// <summary>
        /// Handler for the action button; a disabled button reports the press as a disabled one.
        /// </summary>
        public void ActionClick()
        {
            if (_data.IsActionButtonEnabled)
            {
                _data.OnActionButtonPressed();
            }
            else
            {
                _data.OnDisabledActionButtonPressed();
            }
        }

        public void ShowMoreClick()
        {
            _data.OnShowMoreButtonPressed();
        }
    }
}
