/*
 * Adapts map fetching for the tutorial. The alliance member, station and relic setup hooks and the
 * event participant handler do nothing, and the home alliance fetch only initialises the own
 * player. Area requests are built as GetTutorialAreasRequest, whose callback passes the area data
 * on to OnAreasDataReceived. The initial inbound radius grows to 3 while ShowedGalaxy is the next
 * checkpoint.
 */
using System;
using System.Collections.Generic;
using Combat.Network.Requests;
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using LpClient.GameEvents;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using UnityEngine;
using CommonData.TypeEnums;
using LpClient.GalaxyMap.GameController;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.GameController.EventHandler;
using LpClient.GalaxyMap.Objects.Alliance;
using LpClient.Tutorial;

namespace LpClient.GalaxyMap.GameController.TutorialEventHandler
{
    public class MapTutorialFetchHandler : MapFetchHandler
    {
        public MapTutorialFetchHandler(MonoBehaviour unityObject, IPendingNetworkRequestHandler pendingNetworkRequestHandler)
            : base(unityObject, pendingNetworkRequestHandler)
        {
        }

        /// <summary>
        /// Empty, so nothing is added to childrenOfAlliance for members here; the same holds for
        /// stations and relics below.
        /// </summary>
        protected override void InitializeMembers(AllianceMemberCommon[] members, Dictionary<byte, GalaxyObject> childrenOfAlliance)
        {

        }
        protected override void InitializeStations(AllianceStationCommon[] stations, Dictionary<byte, GalaxyObject> childrenOfAlliance)
        {

        }
        protected override void InitializeRelics(RelicCommon[] relicCommons, Dictionary<byte, GalaxyObject> childrenOfAlliance)
        {

        }

        protected override void HandleMapFetchHomeAllianceEvent(MapFetchHomeAllianceEvent e)
        {
            InitOwnPlayer();
        }

        protected override void HandleMapFetchEventParticipantsEvent(MapFetchEventParticipantsEvent e)
        {
        }

        protected override int InitialInboundAreaRadius
        {
            get
            {
                var nextCheckpoint = ClientCache.CheckpointManager.GetNextCheckPoint();
                // Any other next checkpoint, or none, falls back to the base radius.
                if (nextCheckpoint.HasValue &&
                    nextCheckpoint.Value == Common.Tutorial.TutorialCheckpoint.ShowedGalaxy &&
                    nextCheckpoint != null)
                {
                    return 3;
                }

                return base.InitialInboundAreaRadius;
            }
        }

        protected override NetworkRequestBase CreateGetAreasRequest(MapFetchAreasEvent e, Guid clusterId, byte[] areaIds)
        {
            // The result code is discarded and success is always reported as true.
            return new GetTutorialAreasRequest(clusterId, areaIds, (resultCode, areasData) => OnAreasDataReceived(e, true, clusterId, areasData));
        }
    }
}
