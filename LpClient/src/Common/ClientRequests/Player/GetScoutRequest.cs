/*
 * Requests scout data under GetScouts with no parameters. The callback receives a short and a
 * ScoutDataCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Common.ClientRequests.Player
{
    public class GetScoutRequest : GameNetworkRequest<ScoutDataCommon>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetScouts; } }

        public GetScoutRequest(Action<short, ScoutDataCommon> callBack)
            : base(callBack)
        { }
    }
}
