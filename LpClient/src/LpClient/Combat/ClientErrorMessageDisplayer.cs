/*
 * Shows combat error messages as localized notification toasts. Each of the four methods picks one
 * text from the Attack localization section and hands it to the Toaster singleton. A method does
 * nothing when either the Attack texts or the Toaster instance is missing, so the message is
 * dropped instead of failing.
 */
namespace LpClient.Combat
{
    #region Usings

    using global::Combat;

    using LpClient.GUI.Toast;
    using LpClient.Localization;
    using LpClient.Utility.Generic;

    #endregion

    public class ClientErrorMessageDisplayer : IErrorMessageDisplayer
    {
        public void ShowInvalidSpawnPosition()
        {
            // Both checks guard the call below: without the Attack section there is no text to
            // show, and without a Toaster there is nothing to show it in.
            if (LocalizationManager.Instance.Attack != null
                && SingletonMonoBehaviourSimple<Toaster>.Instance != null)
            {
                SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(
                        LocalizationManager.Instance.Attack.InvalidSpawnPosition);
            }
        }

        /// <summary>
        /// Shown when a captured outpost is chosen as a target.
        /// </summary>
        public void ShowCapturedOutpostTargeted()
        {
            if (LocalizationManager.Instance.Attack != null
                && SingletonMonoBehaviourSimple<Toaster>.Instance != null)
            {
                SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(
                        LocalizationManager.Instance.Attack.CapturedOutpostTargeted);
            }
        }

        /// <summary>
        /// Uses the AttackWayPointFail text.
        /// </summary>
        public void ShowWaypointFailed()
        {
            if (LocalizationManager.Instance.Attack != null
                && SingletonMonoBehaviourSimple<Toaster>.Instance != null)
            {
                SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(
                        LocalizationManager.Instance.Attack.AttackWayPointFail);
            }
        }

        /// <summary>
        /// Uses the ModifierSlotEmpty text.
        /// </summary>
        public void ShowEmptyModifier()
        {
            if (LocalizationManager.Instance.Attack != null
                && SingletonMonoBehaviourSimple<Toaster>.Instance != null)
            {
                SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(
                        LocalizationManager.Instance.Attack.ModifierSlotEmpty);
            }
        }
    }
}
