using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using LpClient.GalaxyMap.GameController;
using LpClient.GalaxyMap.GameController.EventHandler;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GalaxyMap.GameController.TutorialEventHandler;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using UnityEngine;
using GameObject = UnityEngine.GameObject;

namespace LpClient.GalaxyMap.Manager
{
    /// <summary>
    /// Captures expire after CaptureDuration hours, checked on each lookup against server time;
    /// expired entries are removed then.
    /// </summary>
    public class CapturedPlanetCache
    {
        private readonly Dictionary<Guid, PlayerCapturedCommon> _capturedPlayer;
        private readonly Dictionary<int, BotsCapturedCommon> _capturedBots;
        
        public CapturedPlanetCache()
        {
            _capturedPlayer = new Dictionary<Guid, PlayerCapturedCommon>();
            _capturedBots = new Dictionary<int, BotsCapturedCommon>();
        }

        public bool IsInitialized { get; private set; }

        public void AddCapturedDataCommon(CapturedDataCommon capturedData)
        {
            // Set even when both lists are null, so an empty payload still counts as initialized.
            IsInitialized = true;

            if (capturedData.PlayerCaptureds != null)
            {
                foreach (var data in capturedData.PlayerCaptureds)
                {
                    AddCapturedPlayer(data);
                }
            }

            if (capturedData.BotsCaptureds != null)
            {
                foreach (var data in capturedData.BotsCaptureds)
                {
                    AddCapturedBots(data);
                }
            }

        }

        /// <summary>
        /// An existing live capture is kept; an expired one is removed by the check and replaced.
        /// </summary>
        public void AddCapturedPlayer(PlayerCapturedCommon capturedPlayer)
        {
            if (!IsPlayerCaptured(capturedPlayer.CapturedPlayerId))
            {
                _capturedPlayer.Add(capturedPlayer.CapturedPlayerId, capturedPlayer);
            }
        }

        /// <summary>
        /// Also refreshes the map slot so it picks up the captured player.
        /// </summary>
        public void AddCapturedPlayer(PlayerCapturedCommon capturedPlayer, Guid clusterId, int areaIndex, int slotIndex)
        {
            AddCapturedPlayer(capturedPlayer);

            //Updating SlotObject with Player Data
            MapManager.Instance.ObjectHandler.UpdateTargetId(clusterId, areaIndex, slotIndex);
        }

        public void AddCapturedBots(BotsCapturedCommon capturedBots)
        {
            // Bot captures have no id, so they are keyed by a hash of cluster, area and slot.
            if (!IsBotsCaptured(capturedBots.CapturedClusterId, capturedBots.CapturedAreaId, capturedBots.CapturedSlot))
            {
                var hashed = Common.MathUtils.CommonMathUtils.GetHashInt(capturedBots.CapturedClusterId, capturedBots.CapturedAreaId, capturedBots.CapturedSlot);
                _capturedBots.Add(hashed, capturedBots);
            }
        }

        /// <summary>
        /// Also refreshes the slot name on the map.
        /// </summary>
        public void AddCapturedBots(BotsCapturedCommon capturedBots, Guid clusterId, int areaIndex, int slotIndex)
        {
            AddCapturedBots(capturedBots);

            //Updating SlotObject with Bots Data
            MapManager.Instance.ObjectHandler.UpdateTargetName(clusterId, areaIndex, slotIndex);
        }

        /// <summary>
        /// Side effect: an expired entry is removed here.
        /// </summary>
        public bool IsPlayerCaptured(Guid playerId)
        {
            if (_capturedPlayer.ContainsKey(playerId))
            {
                if (IsCapturedTimeStillValid(_capturedPlayer[playerId].CaptureTime))
                {
                    return true;
                }
                _capturedPlayer.Remove(playerId);
            }
            return false;
        }

        public bool IsBotsCaptured(Guid clusterId, int areaIndex, int slotIndex)
        {
            var hashed = Common.MathUtils.CommonMathUtils.GetHashInt(clusterId, areaIndex, slotIndex);
            if (_capturedBots.ContainsKey(hashed))
            {
                if (IsCapturedTimeStillValid(_capturedBots[hashed].CaptureTime))
                {
                    return true;
                }
                _capturedBots.Remove(hashed);
            }
            return false;
        }

        /// <summary>
        /// Valid up to and including the expiry instant; e.g. with a duration of 24, a capture at
        /// 10:00 is valid until 10:00 the next day.
        /// </summary>
        public bool IsCapturedTimeStillValid(DateTime capturedDateTime)
        {
            var captureDuration = TimeSpan.FromHours(Common.Constants.Conf.Instance.LootSystemConstant.CaptureDuration);
            return capturedDateTime + captureDuration >= Network.ServerTime.UtcNow;
        }

        /// <summary>
        /// Player captures win over bot captures for the same slot; null when neither is active.
        /// </summary>
        public ICapturedData GetCapturedData(GalaxyObject targetGalaxyObject)
        {
            // Objects without a target id are looked up by slot position only.
            if (targetGalaxyObject.Data.TargetId != Guid.Empty && IsPlayerCaptured(targetGalaxyObject.Data.TargetId))
            {
                return _capturedPlayer[targetGalaxyObject.Data.TargetId];
            }
            if (IsBotsCaptured(targetGalaxyObject.Data.ClusterId, targetGalaxyObject.Data.AreaIndex, targetGalaxyObject.Data.SlotIndex))
            {
                var hashed = Common.MathUtils.CommonMathUtils.GetHashInt(targetGalaxyObject.Data.ClusterId, targetGalaxyObject.Data.AreaIndex, targetGalaxyObject.Data.SlotIndex);
                return _capturedBots[hashed];
            }

            return null;

        }
    }
}
