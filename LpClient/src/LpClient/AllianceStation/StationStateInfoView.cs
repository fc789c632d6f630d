/*
 * Shows one station state at a time by filling labels and switching between two containers: a
 * general info line (coloured text, tooltip, attack fist, deactivated icon) and a deactivated-cost
 * panel. Each Set method writes its texts and colour and then toggles the containers with
 * SetState, so after any call at most one container is visible. SetEmpty hides both.
 */
using LpClient.Utility;
using UnityEngine;

namespace LpClient.AllianceStation
{
    public class StationStateInfoView : MonoBehaviour, IStationStateInfoView
    {
        [Header("Deactivated Cost")]
        public Transform DeactivatedContainer;
        public UILabel DeactivatedLabel;
        public UILabel DeactivatedCostLabel;
        public UILabel DeactivatedToolTipText;

        [Header("General")]
        public Transform InfoContainer;
        public UILabel Text;
        public UILabel ToolTipText;
        public Transform UnderAttackFist;
        public Transform DeactivatedIcon;
        public Color DangerColor;
        public Color NeutralColor;

        public void SetUnderAttack(string text, string toolTip)
        {
            Text.color = DangerColor;
            Text.text = text;
            InfoContainer.SetState(true);
            UnderAttackFist.SetState(true);
            DeactivatedIcon.SetState(false);
            DeactivatedContainer.SetState(false);
            ToolTipText.text = toolTip;
        }

        /// <summary>
        /// Fills only the cost panel and its tooltip. Text and the two icons are left unchanged
        /// because InfoContainer is hidden anyway.
        /// </summary>
        public void SetUnderMaintenance(string underMaintenanceMainText, string underMaintenanceCostText, string toolTip)
        {
            DeactivatedLabel.color = NeutralColor;
            DeactivatedLabel.text = underMaintenanceMainText;
            DeactivatedCostLabel.color = NeutralColor;
            DeactivatedCostLabel.text = underMaintenanceCostText;
            DeactivatedContainer.SetState(true);
            InfoContainer.SetState(false);
            DeactivatedToolTipText.text = toolTip;
        }

        public void SetDeactivated(string text, string toolTip)
        {
            Text.color = NeutralColor;
            Text.text = text;
            InfoContainer.SetState(true);
            UnderAttackFist.SetState(false);
            DeactivatedIcon.SetState(true);
            DeactivatedContainer.SetState(false);
            ToolTipText.text = toolTip;
        }

        /// <summary>
        /// Matches SetDeactivated except that both icons are hidden, so the neutral-coloured text
        /// alone marks this state.
        /// </summary>
        public void SetBroken(string text, string toolTip)
        {
            Text.color = NeutralColor;
            Text.text = text;
            InfoContainer.SetState(true);
            UnderAttackFist.SetState(false);
            DeactivatedIcon.SetState(false);
            DeactivatedContainer.SetState(false);
            ToolTipText.text = toolTip;
        }

        /// <summary>
        /// Hides both containers without clearing any label, so the next Set call must supply fresh
        /// text.
        /// </summary>
        public void SetEmpty()
        {
            DeactivatedContainer.SetState(false);
            InfoContainer.SetState(false);
        }
    }
}
