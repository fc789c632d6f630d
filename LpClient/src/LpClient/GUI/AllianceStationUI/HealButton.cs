/*
 * Shows the heal button unless a heal is pending and makes it clickable only with enough drones
 * and a sendable drone. Both flags are kept so ShowToast can explain why the button is not
 * clickable.
 */
using CommonData.EntityCommons;
using LpClient.GUI.Toast;
using LpClient.Utility;
using LpClient.Utility.Generic;
using LpClient.WorldSpaceUI;
using UnityEngine;

namespace LpClient.GUI.AllianceStationUI
{
    public class HealButton : MonoBehaviour
    {
        public UnityEngine.UI.Button Button;

        private bool _isEnoughDrones;
        private bool _droneSendable;

        public void SetHealState(bool pending, bool enoughDrone, bool droneSendable)
        {
            _isEnoughDrones = enoughDrone;
            _droneSendable = droneSendable;
            Button.gameObject.SetState(!pending);
            Button.SetInteractable(enoughDrone && droneSendable);
        }

        public void ShowToast()
        {
            // Lack of drones is reported before the sendable check, so at most one toast appears.
            if (!_isEnoughDrones)
            {
                Toaster.Instance.CreateNotificationToast(Common.Enum.ToastType.CannotStartHealNotEnoughDrone);
            }
            else if (!_droneSendable)
            {
                Toaster.Instance.CreateNotificationToast(Common.Enum.ToastType.CannotStartHealOneDroneOnly);
            }
        }
    }
}
