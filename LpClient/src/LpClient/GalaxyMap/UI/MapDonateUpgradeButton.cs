/*
 * Opens the station upgrade donation panel for the selected station when clicked.
 */
using Common.Enum;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.UIRevamped.StationUpgrade;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GalaxyMap.UI
{
    public class MapDonateUpgradeButton : GenericWorldSpaceButton
    {
        public StationUpgradeDonationDisplayer DonationDisplayer;

        /// <summary>
        ///     Shows how many upgrade parts are needed for this station.
        /// </summary>
        public override void OnClick()
        {
            base.OnClick();

            if (SelectedObject == null)
            {
                return;
            }

            // The station is handed to the donation controller before the displayer is turned on,
            // so it is in place when the panel becomes active.
            DonationController.Instance.CurrentSelected = SelectedObject.Data.NewGalaxyObjectCommon;
            DonationDisplayer.SetState(true);
        }
    }
}
