/*
 * Updates the raid attack button from a capability collection. The attack capability status
 * decides whether the button is enabled and whether the cooldown timer or the attack cost is
 * shown. The status is also kept so ShowDisabledReason can explain a refusal with a matching
 * toast. The button is visible only when attack is permitted and the alliance has its own raid
 * going. A positive cooldown starts a timer whose completion rechecks the collection and reruns
 * the update.
 */
using Common.Enum;
using LpClient.AllianceStation.Access;
using LpClient.GUI.Toast;
using LpClient.Localization;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GUI.AllianceStationUI
{
    public class AttackRaidButton : MonoBehaviour
    {
        [Header("Attack")]
        public UIButton Button;

        public UILabel ButtonLabel;
        public UILabel StartAttackCostLabel;
        public TimerDisplay AttackCooldownTimer;
        public Transform AttackCost;
        public Transform AttackCooldownContainer;

        /// <summary>
        /// Status from the last UpdateAttackButtonUi call; ShowDisabledReason reads it, so an
        /// update must come first.
        /// </summary>
        private CapabilityStatus _capability;

        public void UpdateAttackButtonUi(CapabilityCollection collection)
        {
            _capability = collection.GetCapability(Permission.Attack);

            // When the cooldown ends, the callback hides its container, asks the collection to
            // recheck, and calls this method again, which restarts the timer if cooldown time is
            // still positive.
            if (collection.CoolDownTime > 0)
            {
                AttackCooldownTimer.SetTimeLeft(
                    collection.CoolDownTime,
                    () =>
                    {
                        AttackCooldownContainer.gameObject.SetState(false);
                        collection.ReCheckAttackableStatus();
                        UpdateAttackButtonUi(collection);
                    });
            }

            // Shown with no decimals, e.g. 12.6 displays as 13.
            StartAttackCostLabel.text = collection.AttackCost.ToString("0");

            // Cooldown timer and cost swap places: a cooldown status shows the timer and hides the
            // cost, and any other status shows the cost.
            AttackCooldownContainer.gameObject.SetState(_capability == CapabilityStatus.AttackOnCooldown);
            Button.SetIsEnabled(_capability == CapabilityStatus.Ok);
            AttackCost.gameObject.SetState(_capability != CapabilityStatus.AttackOnCooldown);
            Button.gameObject.SetState(collection.PermissionData.GetAllowed(Permission.Attack) &&
                                       collection.HasOwnRaidGoingOn);
            ButtonLabel.text = LocalizationManager.Instance.UITexts.StationRaidAttack;
        }

        public void ShowDisabledReason()
        {
            // Ok and any status not listed here show no toast.
            switch (_capability)
            {
                case CapabilityStatus.AttackOnCooldown:
                    Toaster.Instance.CreateNotificationToast(ToastType.CannotRaidAttackWarpGateOnCooldown);
                    break;
                case CapabilityStatus.BankInactive:
                    Toaster.Instance.CreateNotificationToast(ToastType.CannotRaidAttackAllianceBankDeactivated);
                    break;
                case CapabilityStatus.BankBroken:
                    Toaster.Instance.CreateNotificationToast(ToastType.CannotRaidAttackAllianceBankBroken);
                    break;
                case CapabilityStatus.WarpGateInactive:
                    Toaster.Instance.CreateNotificationToast(ToastType.CannotRaidAttackWarpGateDeactivated);
                    break;
                case CapabilityStatus.WarpGateBroken:
                    Toaster.Instance.CreateNotificationToast(ToastType.CannotRaidAttackWarpGateBroken);
                    break;
                case CapabilityStatus.NotParticipated:
                    Toaster.Instance.CreateNotificationToast(ToastType.CannotRaidAttackDidnotParticipate);
                    break;
                case CapabilityStatus.NotEnoughAllianceCredit:
                    Toaster.Instance.CreateNotificationToast(ToastType.CannotRaidAttackInsufficientAllianceCredit);
                    break;
            }
        }
    }
}
