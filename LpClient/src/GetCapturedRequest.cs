/*
 * Sends GetCaptured with no parameters. The callback receives a short and a CapturedDataCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using CommonData;
using Common.NetworkCodes;

public class GetCapturedRequest : GameNetworkRequest<CapturedDataCommon>
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetCaptured; } }

    public GetCapturedRequest(Action<short, CapturedDataCommon> callBack)
        : base(callBack)
    { }
}
