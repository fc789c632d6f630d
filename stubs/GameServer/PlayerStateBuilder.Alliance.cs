// Part of the game-server stand-in's player state: what the alliance jobs need in it. The player
// starts in no alliance; the activity log (which a join updates) starts empty.
using System;
using CommonData.EntityCommons;

namespace GameServer
{
    public static partial class PlayerStateBuilder
    {
        static partial void AddAlliance(InitialDataCommon state, DateTime now)
        {
            state.PlayerActivity = state.PlayerActivity ?? new PlayerActivityCommon { Attacks = new AttackCommon[0], Activities = new PlayerActivityEntry[0] };
            state.AllianceGemDonationRedeems = new AllianceGemDonationRedeemCommon[0];
        }
    }
}
