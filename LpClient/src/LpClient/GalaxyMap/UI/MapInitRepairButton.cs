/*
 * Asks for confirmation in a two-button popup. On accept, it sends a start-repair request for the
 * currently selected station, updates the station locally on success and logs metrics.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager.MapCameraHandler;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.LoadScene;
using LpClient.Metrics;
using LpClient.UIRevamped;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using StatusCodes = Common.NetworkCodes.ErrorCode;

namespace LpClient.GalaxyMap.UI
{
    public class MapInitRepairButton : GenericWorldSpaceButton
    {
        public override void OnClick()
        {
            base.OnClick();
            GenericPopupTwoButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(Common.Enum.PopupType.InitialRepair);
            popup.Caller = this;
            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
            {
                // The station is read when Accept is pressed, from the map's current selection
                // rather than SelectedObject.
                GalaxyObject selectedStation = MapTouchHandler.Instance.CurrentSelectedObject;

                //Server request
                SingletonMonoBehaviourSimple<SynchronousMessageHandler>.Instance.SendSynchronousOperation(new StartAllianceStationRepairRequest(selectedStation.Data.TargetId, (status) =>
                {
                    // Only an Ok status sets the local state to Repairing and refreshes the
                    // station and its buttons; other codes leave local data unchanged.
                    if (status == (short)StatusCodes.Ok)
                    {
                        selectedStation.Data.StationCommon.State = (byte)StationState.Repairing;
                        selectedStation.UpdateStation();
                        RefreshButtonState();
                    }
                }));

                // The metrics are logged on accept, outside the reply callback, so they are
                // recorded whatever status the server returns.
                MetricsWrapper.LogMetrics("station:action:startRepair:target:" + (AllianceStationType)(byte)selectedStation.Data.StationCommon.SubType);
                MetricsWrapper.LogMetricsWithPlanetLevel("station:action:startRepair");
                MetricsWrapper.LogMetricsWithAllianceRole("station:action:startRepair");

                CancelSelecting();
            }));
        }
    }
}
