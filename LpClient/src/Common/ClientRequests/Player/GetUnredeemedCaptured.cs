/*
 * Sends GetUnredeemedCaptured with an empty parameter set and returns a CapturedDataCommon, the
 * same result type GetCapturedRequest uses.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Common.ClientRequests.Player
{
    public class GetUnredeemedCaptured : GameNetworkRequest<CapturedDataCommon>
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetUnredeemedCaptured; } }

        public GetUnredeemedCaptured(Action<short, CapturedDataCommon> callBack) : base(callBack)
        {
        }
    }
}
