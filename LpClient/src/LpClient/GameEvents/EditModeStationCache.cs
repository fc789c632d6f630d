/*
 * Tracks a timed edit window for one alliance station or relic at a time and persists it per
 * target id. The window is a start time plus a length in seconds. CheckExpiration either starts a
 * new window on the server and reloads the station buildings, or extends the current window up to
 * a configured maximum. When the game state leaves the galaxy map, the server is told to stop edit
 * mode and the stored window is zeroed.
 */
using System;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using Common.NetworkCodes;
using Combat.Network.Requests.StationBuilding;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.LoadScene;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;

namespace LpClient.GameEvents
{
    public class EditModeStationCache
    {
        /// <summary>
        /// Length of the current window in seconds, measured from _startEditTime.
        /// </summary>
        private int _editTime;
        /// <summary>
        /// Key prefix; each stored key is this prefix, then the target id, then START_TIME or
        /// EDIT_TIME.
        /// </summary>
        public string EDIT_MODE_STATION_KEY = "EditModeStationKey";
        public string START_TIME = "StartTime";
        public string EDIT_TIME = "EditTime";

        /// <summary>
        /// MinValue together with a zero length makes IsExpired return true.
        /// </summary>
        private DateTime _startEditTime = DateTime.MinValue;

        /// <summary>
        /// Guid.Empty means no target is loaded, and the state-switch handler then does nothing.
        /// </summary>
        private Guid _targetId = Guid.Empty;

        public EditModeStationCache()
        {
            // Registers on construction, so Events must already be initialized.
            Events.AddListener<GameStatePreSwitchEvent>(Handle);
        }

        private StationBuildingEditModeConstant EditModeConstant
        {
            get { return Conf.Instance.StationBuildingEditModeConstant; }
        }

        private void Handle(GameStatePreSwitchEvent e)
        {
            //exit edit mode
            if (e.FromState == GameState.GameState.GalaxyMap && _targetId != Guid.Empty)
            {
                MessageHandler.Instance.SendOperation(new StopEditModeRequest(_targetId,s=>
                {
                    _startEditTime = DateTime.MinValue;
                    _editTime = 0;
                    // Saves the zeroed window under the old target id before clearing it, so the
                    // next CheckExpiration for that target loads an expired window.
                    Save(_targetId);
                    _targetId = Guid.Empty;
                }));
            }
        }

        /// <summary>
        /// True when 10 or fewer seconds remain, including after expiry; for example, a 60-second
        /// window with 55 seconds elapsed leaves 5.
        /// </summary>
        public bool IsAlmostOver => _editTime - (int) (ServerTime.UtcNow - _startEditTime).TotalSeconds <= 10;

        /// <summary>
        /// Switching targets loads the stored window for the new target first. On the expired path,
        /// callBack is not called; callBackReload receives the reloaded buildings after the server
        /// starts edit mode. On a start error, only the loading display is hidden. On the active
        /// path, the window is extended and callBack(true) runs at once.
        /// </summary>
        public void CheckExpiration(NewGalaxyObjectCommon target, Guid allianceId, Action<bool> callBack, Action<BuildingCommon[]> callBackReload)
        {
            if (target.TargetId != _targetId)
            {
                _targetId = target.TargetId;
                Load(target.TargetId);
            }

            if (IsExpired())
            {
                var loadingContainer = UiSpawner.Instance.Spawn<SynchronousLoadingDisplayer>();
                loadingContainer.SetState(true);
                MessageHandler.Instance.SendOperation(new StartEditModeRequest(target.TargetId, s =>
                {
                    if (target.Type == (byte) GalaxyObjectType.AllianceStation)
                        MetricsWrapper.LogMetrics("alliance:action:startBuildingEdit:target:"+(AllianceStationType)target.SubType);
                    else if (target.Type == (byte)GalaxyObjectType.Relic)
                        MetricsWrapper.LogMetrics("alliance:action:startBuildingEdit:target:" + (RelicType)target.SubType);
                    MetricsWrapper.LogMetricsWithPlanetLevel("alliance:action:startBuildingEdit");
                    MetricsWrapper.LogMetricsWithAllianceRole("alliance:action:startBuildingEdit");

                    ResetExpiration(target.TargetId);
                    MessageHandler.Instance.SendOperation(new GetStationBuildingsRequest(allianceId, target.TargetId,
                        false, (s1, stationBuildings) =>
                        {
                            callBackReload(stationBuildings);
                            loadingContainer.SetState(false);
                        }));
                },(error,s)=>
                {
                    loadingContainer.SetState(false);
                }));
            }
            else
            {
                ExtendExpiration(target.TargetId);
                callBack(true);
            }
        }

        private bool IsExpired()
        {
            // For example, a start of 12:00:00 with a 120-second window is expired from 12:02:00
            // on.
            return _startEditTime + TimeSpan.FromSeconds(_editTime) <= ServerTime.UtcNow;
        }

        /// <summary>
        /// Starts a fresh window at the current server time with the configured initial length and
        /// persists it.
        /// </summary>
        private void ResetExpiration(Guid targetId)
        {
            _startEditTime = ServerTime.UtcNow;
            _editTime = EditModeConstant.InitialEditTimeSeconds;
            Save(targetId);
        }

        private void ExtendExpiration(Guid targetId)
        {
            // The extension is measured from the original start, not from the current end. For
            // example, with a maximum of 600, an extension of 120 and 100 seconds elapsed,
            // remaining is 500, extra is 120 and the new length is 220. At 550 seconds elapsed,
            // extra is capped to 50, giving 600.
            var secondsSinceStart = (ServerTime.UtcNow - _startEditTime).TotalSeconds;
            var remainingSeconds = EditModeConstant.MaxEditTimeSeconds - secondsSinceStart;
            var extraSeconds = Math.Min(remainingSeconds, EditModeConstant.EditTimeExtensionsSeconds);
            var newEditTime = secondsSinceStart + extraSeconds;
            // Save only if our new edit time is actually extending the existing one
            if (newEditTime > _editTime)
            {
                // The cast drops fractional seconds.
                _editTime = (int) newEditTime;
                Save(targetId);
            }
        }
        
        /// <summary>
        /// The start time and the length use different storage helpers, and Load reads each back
        /// with the matching helper.
        /// </summary>
        public void Save(Guid targetId)
        {
            PersistentDataExtended.SaveData(EDIT_MODE_STATION_KEY + targetId + START_TIME, _startEditTime);
            PersistentData.SaveData(EDIT_MODE_STATION_KEY + targetId + EDIT_TIME, _editTime);
        }

        public void Load(Guid targetId)
        {
            _startEditTime = PersistentDataExtended.Load<DateTime>(EDIT_MODE_STATION_KEY + targetId + START_TIME);
            _editTime = PersistentData.LoadData<int>(EDIT_MODE_STATION_KEY + targetId + EDIT_TIME);
        }
    }
}
