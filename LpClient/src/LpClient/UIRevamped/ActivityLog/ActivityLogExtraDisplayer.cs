/*
 * Shows one attack entry in a detail panel, places the panel at the touch position, and passes the
 * replay request to subscribers of an event. Awake wires both buttons once. The replay button only
 * forwards an entry after Display has stored one. Every label and button is optional, and any that
 * are missing are skipped.
 */
using System;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped.ActivityLog
{
    /// <summary>
    /// Detail panel of one attack entry of the activity log, opened at the touch that asked for
    /// it. Its replay button hands the entry back to whoever listens.
    /// </summary>
    public class ActivityLogExtraDisplayer : MonoBehaviour
    {
        public UILabel AttackerName;
        public UILabel AttackerLevel;
        public UILabel Time;
        public UILabel CreditLoot;
        public UILabel AlloyLoot;
        public UILabel PlasticLoot;
        public UILabel ExoLoot;
        public UIButton ReplayButton;
        public UIButton CloseButton;

        /// <summary>
        /// The event starts with an empty delegate, so it can be raised without a null check even
        /// when nobody subscribed.
        /// </summary>
        public event Action<PlayerActivityAttackEntryData> OnReplayButtonPressed = delegate {};

        /// <summary>
        /// This holds the entry most recently passed to Display, and the replay button sends it.
        /// </summary>
        private PlayerActivityAttackEntryData _data;

        private void Awake()
        {
            if (ReplayButton != null)
            {
                ReplayButton.onClick.Add(new EventDelegate(() =>
                {
                    if (_data != null)
                    {
                        OnReplayButtonPressed(_data);
                    }
                    // The panel hides after a replay press whether or not there was an entry to
                    // send.
                    this.SetState(false);
                }));
            }

            if (CloseButton != null)
            {
                CloseButton.onClick.Add(new EventDelegate(() => this.SetState(false)));
            }
        }

        public void Display(PlayerActivityAttackEntryData data, Vector2 screenPosition)
        {
            _data = data;

            SetText(AttackerName, data.Attack.AttackerName);
            SetText(AttackerLevel, data.AttackerLevel.ToString());
            // ProcessTime is a delegate that builds the time text when Display runs. If it is
            // absent, the label is emptied.
            SetText(Time, data.ProcessTime != null ? data.ProcessTime() : string.Empty);
            SetText(CreditLoot, data.Attack.CreditLoot.ToString());
            SetText(AlloyLoot, data.Attack.AlloyLoot.ToString());
            SetText(PlasticLoot, data.Attack.PlasticLoot.ToString());
            SetText(ExoLoot, data.Attack.ExoLoot.ToString());

            if (ReplayButton != null)
            {
                // The replay button is shown only when the entry allows a replay.
                ReplayButton.gameObject.SetState(data.IsReplayButtonVisible);
            }

            // The panel opens where the touch was, in the plane of the UI.
            Camera uiCamera = UICamera.currentCamera;
            // If there is no current UI camera, the panel stays where it was.
            if (uiCamera != null)
            {
                // Only x and y of the converted point are used. The panel keeps its own z, so its
                // depth in the UI does not change.
                Vector3 world = uiCamera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
                transform.position = new Vector3(world.x, world.y, transform.position.z);
            }
        }

        private static void SetText(UILabel label, string text)
        {
            // Checking for null here lets each label be left unassigned.
            if (label != null)
            {
                label.text = text;
            }
        }
    }
}
