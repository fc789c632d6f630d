using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.UI;
using LpClient.Localization;
using LpClient.GameEvents;
using LpClient.UIRevamped.UiSpawner;
using LpClient.GUI.Toast;
using LpClient.WorldSpaceUI;
using Common.Enum;
using Button = UnityEngine.UI.Button;

namespace LpClient.GalaxyMap.UI
{
    /// <summary>
    /// A script that control the behaviour of "Create Alliance" button.
    /// To create an alliance, a player must make sure he/she is not already in an alliance, and 
    /// is refered by another player.
    /// This script trigger the popup and direct the player to go to the alliance UI.
    /// </summary>
    public class MapCreateAllianceButton : GenericWorldSpaceButton
    {
        public GameObject CreateAlliancePopup;

       public Button CreateAllianceButton;

        private void OnEnable()
        {
            CreateAllianceButton.SetText(LocalizationManager.Instance.UITexts.MapCreateAlliance);
        }

        public void SetCreateAlliancePermission(bool state)
        {
            CreateAllianceButton.SetInteractable(state);
        }

        public override void OnClick()
        {
            base.OnClick();

            // Stops here when neither a parent object nor a touch selection exists.
            if (SelectedObject == null)
            {
                return;
            }

            var cap = SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(CreateAlliancePopup)
               .GetComponent<CreateAlliancePopupDisplayer>();
            // The popup keeps this button as its caller, so it can refresh or cancel this button's
            // panel.
            cap.Caller = this;
            cap.Display(SelectedObject);
        }

        public void DisabledOnClick()
        {
            // Picks the toast text by alliance membership: already a member, or a referring friend
            // is still needed.
            SingletonMonoBehaviourSimple<Toaster>.Instance.CreateNotificationToast(ClientCache.IsInAlliance ? ToastType.YouAreAlreadyInAlliance : ToastType.PlayerNeedFriendToCreateAlliance);
        }
    }
}
