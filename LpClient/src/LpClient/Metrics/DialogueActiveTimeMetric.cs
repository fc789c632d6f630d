/*
 * Times how long each campaign dialogue message stays shown and reports the duration as a design
 * metric. Awake subscribes to the required Character's show-message and destroyed events. A new
 * message first closes the previous timing window and then starts a fresh Stopwatch; destruction
 * closes the last window. A window is reported only when the dialogue type is non-empty,
 * CampaignCache counts it as a campaign dialogue, a stopwatch already exists and the player has
 * been created.
 */
using LpClient.GameEvents;
using LpClient.GameSystems.Campaign;
using LpClient.Tutorial.PopupSystem;
using System.Diagnostics;
using UnityEngine;

namespace LpClient.Metrics
{
    [RequireComponent(typeof(Character))]
    public class DialogueActiveTimeMetric : MonoBehaviour
    {
        private Stopwatch _stopwatch;

        private void Awake()
        {
            var character = GetComponent<Character>();
            character.OnShowMessage += this.HandleOnShowMessage;
            character.OnCharacterDestroyed += this.HandleOnCharacterDestroyed;
        }

        private void HandleOnCharacterDestroyed(string dialogueType)
        {
            this.CheckIfMetricCanBeRecorded(dialogueType);
        }

        private void HandleOnShowMessage(string dialogueType)
        {
            // The check runs before the stopwatch is replaced, so the old stopwatch measures the
            // message being replaced. On the first message the stopwatch is still null, so nothing
            // is logged.
            this.CheckIfMetricCanBeRecorded(dialogueType);
            _stopwatch = new Stopwatch();
            _stopwatch.Start();
        }

        private void CheckIfMetricCanBeRecorded(string dialogueType)
        {
            if (string.IsNullOrEmpty(dialogueType))
            {
                return;
            }

            if (CampaignCache.IsCampaignDialogue(dialogueType))
            {
                if (_stopwatch != null)
                {
                    this.RecordMetric();
                }
            }
        }

        private void RecordMetric()
        {
            if (ClientCache.IsPlayerCreated)
            {
                string eventString = "campaign" + ":" +
                                     "dialogueActiveTimeSeconds" + ":" +
                                     CampaignCache.CurrentCampaignDialogueType +
                                     "_dialogue" + CampaignCache.CurrentCampaignDialogueNumber +
                                     "_entry" + CampaignCache.CurrentCampaignDialogueEntryNumber;

                var time = _stopwatch.Elapsed;
                MetricsWrapper.LogMetrics(eventString, (float) time.TotalSeconds);
            }
        }
    }
}
