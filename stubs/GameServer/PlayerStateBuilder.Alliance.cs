// Part of the game-server stand-in's player state: what the alliance jobs need in it. The player
// starts in no alliance; the activity log (which a join updates) starts empty. The state holds the
// stations of his alliance (they stand with whichever alliance he leads or joins, as the client
// reads an alliance's stations from the state, in slots 9 to 11: on the first normal orbit, as the
// configuration's five relic slots and seven slots an orbit have it): a booster station and a warp
// gate, built (the boost of his planet's construction, raids on other alliances' stations), and a
// resource boost station that a lost raid destroyed (its level still boosts his collectors, as the
// collector's info reads it); and heal drones.
using System;
using System.Linq;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        public static readonly Guid DestroyedStationId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b08");
        public static readonly Guid BoosterStationId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b0d");
        public static readonly Guid WarpGateId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5b0e");

        static partial void AddAlliance(InitialDataCommon state, DateTime now)
        {
            // Heal drones in the drone building (full since the start), which the player sends to
            // his alliance's station buildings under heal.
            state.DroneBuildProcesses = state.DroneBuildProcesses.Concat(new[]
            {
                new DroneBuildProcessCommon { BuildingId = state.DroneBuildProcesses[0].BuildingId, Type = (int)DroneType.HealDrone, Count = 3, BuildStarted = now },
            }).ToArray();
            state.PlayerActivity = state.PlayerActivity ?? new PlayerActivityCommon { Attacks = new AttackCommon[0], Activities = new PlayerActivityEntry[0] };
            state.AllianceGemDonationRedeems = new AllianceGemDonationRedeemCommon[0];
            state.Stations = new[]
            {
                new AllianceStationCommon { Id = BoosterStationId, SubType = (int)AllianceStationType.BoosterStation, Level = 1, State = (int)StationState.AllianceOwned, GalaxySlotNumber = 9, LastRingChangedTime = now },
                new AllianceStationCommon { Id = DestroyedStationId, SubType = (int)AllianceStationType.ResourceBoostStation, Level = 1, State = (int)StationState.Destroyed, GalaxySlotNumber = 10, LastRingChangedTime = now },
                new AllianceStationCommon { Id = WarpGateId, SubType = (int)AllianceStationType.WarpGateStation, Level = 1, State = (int)StationState.Active, GalaxySlotNumber = 11, LastRingChangedTime = now },
            };
        }
    }
}
