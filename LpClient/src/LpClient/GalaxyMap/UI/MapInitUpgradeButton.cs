/*
 * Shows the upgrade info panel for the selected station, with this button set as the panel's
 * caller.
 */
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.UIRevamped.StationUpgrade;

namespace LpClient.GalaxyMap.UI
{
    public class MapInitUpgradeButton : GenericWorldSpaceButton
    {
        public StationUpgradeInfoDisplayer AllianceStationUpgradeInfo;

        public override void OnClick()
        {
            base.OnClick();
            if (SelectedObject == null)
            {
                return;
            }

            //Display
            AllianceStationUpgradeInfo.Caller = this;
            AllianceStationUpgradeInfo.DisplayProperties(SelectedObject.Data.NewGalaxyObjectCommon, false);
        }
    }
}
