/*
 * Asks for a move tied to an attack id under MoveToBotsPlanet. The request sends no position; the
 * callback receives a short and a GalaxyPositionData.
 */
using System;
using Combat.Network.Requests;
using CommonData;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Player
{
    public class MoveToBotsPlanetRequest : GameNetworkRequest<GalaxyPositionData>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.MoveToBotsPlanet; } }

        public MoveToBotsPlanetRequest(Guid attackId, bool useGems, Action<short, GalaxyPositionData> callBack)
            : base(callBack)
        {
            // useGems is sent as a bool; no gem amount is included.
            Parameters.Add((byte)ParameterCode.UseGems, useGems);
            Parameters.Add((byte)ParameterCode.AttackId, attackId);
        }
    }
}
