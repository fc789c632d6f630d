/*
 * Shows a green toast naming a building when external damage takes it from alive to zero health or
 * below. Initialize removes the handler before adding it, so repeated calls on the same Health
 * leave a single subscription.
 */
using Combat;
using LpClient.BuildingSystem.Building;
using LpClient.GUI.Toast;
using LpClient.Localization;
using UnityEngine;
using Common.Enum;
using LpClient.Utility.Generic;

namespace LpClient.Combat.Buildings
{
    public class EventBuildingDestroyNotifier : MonoBehaviour
    {
        public void Initialize(global::Combat.Health health)
        {
            health.OnHealthExternallyModified -= this.HandleExternallyModified;
            health.OnHealthExternallyModified += this.HandleExternallyModified;
        }

        private void HandleExternallyModified(ExternalHealthModificationType type, int amount, global::Combat.Health health)
        {
            // The check treats CurrentHealth as the value before the hit. At 30 health, 30 damage
            // triggers the toast, while damage to a building already at 0 does not trigger it
            // again.
            if (type == ExternalHealthModificationType.Damage &&
                    health.CurrentHealth > 0 &&
                    (health.CurrentHealth - amount) <= 0)
            {
                var building = this.GetComponent<BuildingProperties>();
                var buildingName = LocalizationManager.Instance.GetBuildingLocalizationData(building.Type).BuildingName;

                var msg = LocalizationManager.Instance.GetToastLocalizationData(ToastType.BuildingDestroyed).Message;
                // The localized building name, paired with the key "BuildingName", is passed to
                // StringLogic.Process to fill in the message.
                msg = StringLogic.Process(msg, new []{"BuildingName", buildingName});

                Toaster.Instance.CreateNotificationToast(msg, Color.green);
            }
        }
    }
}
