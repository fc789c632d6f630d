/*
 * Opens a gem confirmation popup for speeding up the building selected in the construction view.
 * The price comes from that building's common data at server time, and confirming passes the work
 * to the player management handler. Unlike the upgrade panel's speed-up, the confirm callback here
 * neither closes nor redraws any panel.
 */
using Common.Enum;
using Common.Localization;
using Common.Logic;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Localization;
using LpClient.Network;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.SceneHandlers;
using UnityEngine;

namespace LpClient.UIRevamped.BuildingUpgrade
{
    public class BuildingUpgradeSpeedUpButton : MonoBehaviour
    {
        /// <summary>
        /// Does nothing unless the selected building has a BuildingConstruction component, i.e. is
        /// under construction.
        /// </summary>
        public void ShowSpeedupConfirm()
        {
            Transform selectBuilding = BuildingManagementHandler.Instance.CurrentSelectedBuilding;
            BuildingConstruction construction = selectBuilding.GetComponent<BuildingConstruction>();
            if (construction != null)
            {
                BuildingProperties properties = selectBuilding.GetComponent<BuildingProperties>();
                BuildingLocalizationData buildingLocalizationData = LocalizationManager.Instance.GetBuildingLocalizationData(properties.Type);
                // The quoted cost and the confirm call use the same timestamp.
                System.DateTime timestamp = ServerTime.UtcNow;
                // The cost is read from the component's BuildingCommon, the same input the upgrade
                // panel passes for its constructing building.
                int cost = BuildingConstructionLogic.GetSpeedUpCost(properties.BuildingCommon, timestamp);
                PopupContentLocalizationData popupLocalizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.ConstructionSpeedUp);
                string content = popupLocalizationData.Content.ProcessConstantString(new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"BuildingName",  buildingLocalizationData.BuildingName}
                });
                // The callback runs only if the player confirms, so cancelling the popup sends
                // nothing.
                ShowSpendGemPopupEvent popupEvent = new ShowSpendGemPopupEvent(content, cost, () =>
                {
                    PlayerOwnManagementHandler.instance.ConfirmSpeedupConstructingBuilding(timestamp);
                });
                // The popup is raised through the event system, and whatever listens for
                // ShowSpendGemPopupEvent shows it.
                Events.Fire(popupEvent);
            }
        }
    }
}
