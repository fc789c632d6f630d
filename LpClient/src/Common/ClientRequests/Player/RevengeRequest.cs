/*
 * Starts a revenge for a past attack under Revenge, sending the attack Guid under AttackId. Like
 * MoveToBotsPlanetRequest, its callback receives a short and a GalaxyPositionData.
 */
using System;
using Combat.Network.Requests;
using CommonData;
using CommonData.TypeEnums;
using Common.Logic;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Common.ClientRequests.Player
{
    public class RevengeRequest : GameNetworkRequest<GalaxyPositionData>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.Revenge; } }

        public RevengeRequest(Guid attackId, Action<short, GalaxyPositionData> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.AttackId, attackId);
        }
    }
}
