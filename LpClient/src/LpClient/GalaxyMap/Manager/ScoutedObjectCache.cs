/*
 * Records which targets and bot locations the player has scouted, and spends scout drones to
 * create new records. Targets are keyed by Guid. Bot locations are keyed by cluster Guid, then
 * area byte, then slot byte, and each leaf holds the scout time. Entries are never swept: a lookup
 * that finds an entry older than the configured expiration deletes it and reports "not scouted",
 * so each Mark path runs an Is...Scouted check first to clear stale entries. The TryExpend methods
 * act on ClientCache.OwnScoutedObjects and set ClientCache.CurrentScoutExpendedDrone to report
 * whether that attempt spent a drone.
 */
using System;
using System.Collections.Generic;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Enum;
using LpClient.Drone;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Logging;
using LpClient.Network;
using LpClient.Utility.Generic;
using LpClient.UIRevamped;

namespace LpClient.GalaxyMap.Manager
{
	public class ScoutedObjectCache
	{
	    /// <summary>
	    /// Scout time per target Guid. An entry past the expiration window stays here until the
	    /// next IsTargetScouted call for that Guid removes it.
	    /// </summary>
	    private readonly Dictionary<Guid, DateTime> _scoutedTargets;
	    /// <summary>
	    /// Cluster, then area, then slot, then scout time. An expired lookup removes only the slot
	    /// entry, so emptied area and cluster dictionaries remain.
	    /// </summary>
	    private readonly Dictionary<Guid, Dictionary<byte, Dictionary<byte, DateTime>>> _scoutedBots;

	    public ScoutedObjectCache()
	    {
	        _scoutedTargets = new Dictionary<Guid, DateTime>();
	        _scoutedBots = new Dictionary<Guid, Dictionary<byte, Dictionary<byte, DateTime>>>();
	    }

	    /// <summary>
	    /// Returns false only when the object still needs scouting and no scout drone is left,
	    /// after showing the no-drone popup. Own, allied or already scouted objects return true
	    /// without spending anything.
	    /// </summary>
	    public bool TryExpendDrone(GalaxyObject selectedObject)
	    {
	        // Reset first so the flag reflects only this call; it becomes true only when a drone
	        // is spent below.
	        ClientCache.CurrentScoutExpendedDrone = false;

	        if (ClientCache.OwnScoutedObjects.NeedsScouting(selectedObject))
	        {
	            if (DroneController.Instance.GetCount(DroneType.Scout) > 0)
	            {
	                ClientCache.CurrentScoutExpendedDrone = true;
                    DroneController.Instance.TryExpend(DroneType.Scout);
	                ClientCache.OwnScoutedObjects.MarkObjectAsScouted(selectedObject);
	            }
	            else
	            {
                    PopupSpawner.Instance.SpawnOneButtonPopup(PopupType.ScoutExpiredNoDrone);
	                return false;
	            }
	        }

	        return true;
	    }

        /// <summary>
        /// Callback-based variant for a target Guid. When the target is already scouted or a drone
        /// is spent, the callback runs at once with true. When no drone is left, it runs with false
        /// only after the popup's accept button is clicked, so callers must not expect an answer
        /// before this method returns.
        /// </summary>
        public void TryExpendDroneOnIdTarget(Guid targetId, Action<bool> callBack)
        {
            ClientCache.CurrentScoutExpendedDrone = false;

            if (!ClientCache.OwnScoutedObjects.IsTargetScouted(targetId))
            {
                if (DroneController.Instance.GetCount(DroneType.Scout) > 0)
                {
                    ClientCache.CurrentScoutExpendedDrone = true;
                    DroneController.Instance.TryExpend(DroneType.Scout);
                    ClientCache.OwnScoutedObjects.MarkTargetAsScouted(targetId);
                    callBack.Invoke(true);
                }
                else
                {
                    var popup = PopupSpawner.Instance.SpawnOneButtonPopup(PopupType.ScoutExpiredNoDrone);
                    // Overlay closing is disabled and any loading screen is hidden, so the popup
                    // is visible and is dismissed through the accept button that delivers the
                    // false result.
                    popup.IsClosingOverlayEnabled = false;
                    if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
                        GameStateManager.Instance.ToggleLoading(false);
                    popup.AcceptButton.onClick.Add(new EventDelegate(() =>
                    {
                        callBack.Invoke(false);
                    }));
                }
            }
            else
            {
                callBack.Invoke(true);
            }
        }

        /// <summary>
        /// Same flow as TryExpendDroneOnIdTarget, keyed by the bot location. AreaId and Slot are
        /// cast to byte to match the dictionary keys, so values above 255 do not fit those keys.
        /// </summary>
        public void TryExpendDroneOnBots(GalaxyPositionData galaxyPositionData, Action<bool> callBack)
        {
            ClientCache.CurrentScoutExpendedDrone = false;

            if (!ClientCache.OwnScoutedObjects.IsBotsScouted(galaxyPositionData.ClusterId, (byte)galaxyPositionData.AreaId, (byte)galaxyPositionData.Slot))
            {
                if (DroneController.Instance.GetCount(DroneType.Scout) > 0)
                {
                    ClientCache.CurrentScoutExpendedDrone = true;
                    DroneController.Instance.TryExpend(DroneType.Scout);
                    ClientCache.OwnScoutedObjects.MarkBotsAsScouted(galaxyPositionData.ClusterId, (byte)galaxyPositionData.AreaId, (byte)galaxyPositionData.Slot, ServerTime.UtcNow);
                    callBack.Invoke(true);
                }
                else
                {
                    var popup = PopupSpawner.Instance.SpawnOneButtonPopup(PopupType.ScoutExpiredNoDrone);
                    popup.IsClosingOverlayEnabled = false;
                    if (GameStateManager.Instance.LoadingManager.IsShowingLoading())
                        GameStateManager.Instance.ToggleLoading(false);
                    popup.AcceptButton.onClick.Add(new EventDelegate(() =>
                    {
                        callBack.Invoke(false);
                    }));
                }
            }
            else
            {
                callBack.Invoke(true);
            }
        }

	    /// <summary>
	    /// Merges received scout records, keeping the record already held for any target or
	    /// location that is still within its window. Expired local entries are cleared by the check
	    /// and replaced with the received ScoutTime. Null lists are skipped. A received time that
	    /// is already too old is still stored and is dropped on its next lookup.
	    /// </summary>
	    public void AddScoutDataCommon(ScoutDataCommon common)
	    {
	        if (common.IdTargetScouts != null)
	        {
	            foreach (var idTargetScout in common.IdTargetScouts)
	            {
	                // The check must come before the mark: MarkTargetAsScouted(Guid, DateTime)
	                // uses Dictionary.Add, which throws when the Guid is still present, and this
	                // check removes an expired entry.
	                if (!IsTargetScouted(idTargetScout.TargetId))
	                {
	                    MarkTargetAsScouted(idTargetScout.TargetId, idTargetScout.ScoutTime);
	                }
	            }
	        }

	        if (common.BotsScouts != null)
	        {
	            foreach (var botScout in common.BotsScouts)
	            {
	                var clusterId = botScout.GalaxyPositionData.ClusterId;
	                var areaId = (byte)botScout.GalaxyPositionData.AreaId;
	                var slotId = (byte)botScout.GalaxyPositionData.Slot;
	                if (!IsBotsScouted(clusterId, areaId, slotId))
	                {
	                    MarkBotsAsScouted(clusterId, areaId, slotId, botScout.ScoutTime);
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Marks with the current server time, routing bots by location and everything else by
	    /// TargetId. Calling NeedsScouting first clears any expired entry, so a stale record is
	    /// replaced rather than kept.
	    /// </summary>
	    public void MarkObjectAsScouted(GalaxyObject galaxyObject)
	    {
	        if (NeedsScouting(galaxyObject))
	        {
	            switch ((GalaxyObjectType)galaxyObject.Data.Type)
	            {
	                case GalaxyObjectType.Bots:
	                {
	                    var clusterId = galaxyObject.Data.ClusterId;
	                    var areaId = galaxyObject.Data.AreaIndex;
	                    var slotId = galaxyObject.Data.SlotIndex;
	                    MarkBotsAsScouted(clusterId, areaId, slotId, ServerTime.UtcNow);
	                    break;
	                }
	                default:
	                {
	                    MarkTargetAsScouted(galaxyObject.Data.TargetId, ServerTime.UtcNow);
	                    break;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Objects in the player's own alliance or owned by the player never need scouting,
	    /// whatever the cached records say.
	    /// </summary>
	    public bool NeedsScouting(GalaxyObject galaxyObject)
	    {
	        if (galaxyObject.Data.IsPartOfOwnAlliance)
	        {
	            return false;
	        }

	        if (galaxyObject.Data.IsOwnGalaxyObject)
	        {
	            return false;
	        }

	        return !IsScouted(galaxyObject);
	    }

        /// <summary>
        /// This query can change state: an expired record is deleted as a side effect.
        /// </summary>
        public bool IsScouted(GalaxyObject galaxyObject)
        {
            switch ((GalaxyObjectType)galaxyObject.Data.Type)
            {
                case GalaxyObjectType.Bots:
                {
                    var clusterId = galaxyObject.Data.ClusterId;
                    var areaId = galaxyObject.Data.AreaIndex;
                    var slotId = galaxyObject.Data.SlotIndex;
                    return IsBotsScouted(clusterId, areaId, slotId);
                }
                default:
                {
                    var targetId = galaxyObject.Data.TargetId;
                    return IsTargetScouted(targetId);
                }
            }
        }

        private bool IsBotsScouted(Guid clusterId, byte areaIndex, byte slotIndex)
        {
            if (_scoutedBots.ContainsKey(clusterId) && _scoutedBots[clusterId].ContainsKey(areaIndex) && _scoutedBots[clusterId][areaIndex].ContainsKey(slotIndex))
            {
                if (IsScoutExpired(_scoutedBots[clusterId][areaIndex][slotIndex]))
                {
                    _scoutedBots[clusterId][areaIndex].Remove(slotIndex);
                    return false;
                }

                return true;
            }

            return false;
        }

        public bool IsTargetScouted(Guid targetId)
	    {
            if (_scoutedTargets.ContainsKey(targetId))
	        {
                if (IsScoutExpired(_scoutedTargets[targetId]))
                {
                    _scoutedTargets.Remove(targetId);
                    return false;
                }

	            return true;
	        }
	        return false;
	    }

	    private bool IsScoutExpired(DateTime scoutTime)
	    {
	        // The comparison is strict. With a 60-minute window, a scout at 12:00 still counts at
	        // exactly 13:00 (60.0 minutes elapsed) and is expired at 13:00:01 (60.02 minutes).
	        return (ServerTime.UtcNow - scoutTime).TotalMinutes > Conf.Instance.GalaxyMapConstant.ScoutExpirationMinutes;
	    }

	    /// <summary>
	    /// Keeps an existing valid timestamp rather than refreshing it; only a missing or expired
	    /// record gets ServerTime.UtcNow.
	    /// </summary>
	    public void MarkTargetAsScouted(Guid targetId)
	    {
            if(IsTargetScouted(targetId))
	            return;

	        MarkTargetAsScouted(targetId, ServerTime.UtcNow);
	    }

	    private void MarkTargetAsScouted(Guid targetId, DateTime scoutTime)
	    {
            _scoutedTargets.Add(targetId, scoutTime);
	    }

	    /// <summary>
	    /// Creates missing cluster and area levels on demand. An existing slot entry is left
	    /// untouched, so callers clear expired ones through IsBotsScouted first.
	    /// </summary>
	    private void MarkBotsAsScouted(Guid botsCluster, byte botsArea, byte botsSlot, DateTime scoutTime)
	    {
	        if (!_scoutedBots.ContainsKey(botsCluster))
	        {
	            _scoutedBots.Add(botsCluster, new Dictionary<byte, Dictionary<byte, DateTime>>());
	        }

	        if (!_scoutedBots[botsCluster].ContainsKey(botsArea))
	        {
	            _scoutedBots[botsCluster].Add(botsArea, new Dictionary<byte, DateTime>());
	        }

	        if (!_scoutedBots[botsCluster][botsArea].ContainsKey(botsSlot))
	        {
	            _scoutedBots[botsCluster][botsArea].Add(botsSlot, scoutTime);
	        }
	    }
	}
}
