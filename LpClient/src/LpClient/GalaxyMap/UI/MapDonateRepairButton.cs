/*
 * Opens the alliance station repair panel for the selected station, showing the repair parts it
 * needs, and passes CancelSelecting so the panel can drop the map selection.
 */
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GUI.StationRepairUI;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.UI
{
    public class MapDonateRepairButton : GenericWorldSpaceButton
    {
        public StationRepairDisplayer AllianceStationRepairPanel;

        /// <summary>
        ///     Shows how many repair parts are needed for this station
        /// </summary>
        public override void OnClick()
        {
            base.OnClick();

            // A null selection means base.OnClick found neither a parent nor a selected map
            // object.
            if (SelectedObject == null)
            {
                return;
            }

            AllianceStationRepairPanel.SetState(true);
            AllianceStationRepairPanel.Display(SelectedObject.Data.NewGalaxyObjectCommon, CancelSelecting);
        }
    }
}
