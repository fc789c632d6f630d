/*
 * Sends the GetInitialData sub-operation with no parameters; the callback gets an
 * InitialDataCommon, or null if the payload has another type.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.Other
{
	public class GetInitialDataRequest : GameNetworkRequest<InitialDataCommon>
	{
		public GetInitialDataRequest(Action<short, InitialDataCommon> callBack) : base(callBack)
		{
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetInitialData;
	}
}
