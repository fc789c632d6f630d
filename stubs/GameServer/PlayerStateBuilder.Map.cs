// Part of the game-server stand-in's player state builder: what the galaxy map's jobs need: two clusters
// beside the player's own, so that moving the map's camera has other areas to fetch, and a campaign step
// that asks for player targets, so that the map's player search looks for some.
using System;
using System.Linq;
using CommonData.EntityCommons;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        static partial void AddMap(InitialDataCommon state, DateTime now)
        {
            // The player's campaign stands at its step that asks for player targets (the map's player search).
            state.Player.CurrentCampaignStep = 1;
            state.Clusters = state.Clusters.Concat(new[]
            {
                new ClusterCommon { ClusterId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a03"), PositionX = 1, PositionY = 0 },
                new ClusterCommon { ClusterId = new Guid("5f0c6a52-2d3e-4b8e-9a61-0c2f3d4e5a04"), PositionX = 0, PositionY = 1 },
            }).ToArray();
        }
    }
}
