/*
 * Requests a scout of the target at a galaxy position under the ScoutBots sub-code. The callback
 * gets only a short, with no typed result.
 */
using System;
using Combat.Network.Requests;
using CommonData;
using Common.NetworkCodes;
using CommonData.TypeEnums;

namespace Combat.Network.Requests.Battle
{
    public class ScoutBotsRequest : GameNetworkRequest
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.ScoutBots; } }

        public ScoutBotsRequest(GalaxyPositionData galaxyPositionData, bool useDrone, Action<short> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.GalaxyPositionData, galaxyPositionData);
            // The drone choice is sent as a plain bool under UseDrone.
            Parameters.Add((byte)ParameterCode.UseDrone, useDrone);
        }
    }
}
