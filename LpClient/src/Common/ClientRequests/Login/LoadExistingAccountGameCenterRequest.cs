/*
 * Encrypted Login request that sends the same three parameters as ConnectGameCenterRequest under
 * the LoadExistingAccountGameCenter sub-operation. The result is a
 * LoadExistingAccountGameCenterResultCommon, or null for a payload of another type.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;
using CommonData;
using CommonData.EntityCommons;

namespace Common.ClientRequests.Login
{
	public class LoadExistingAccountGameCenterRequest : LoginNetworkRequest<LoadExistingAccountGameCenterResultCommon>
	{
		public LoadExistingAccountGameCenterRequest(GameCenterVerificationCommon gameCenterVerificationCommon, string deviceId,
		                                            Action<short, LoadExistingAccountGameCenterResultCommon> callBack,
		                                            Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			Parameters.Add((byte) ParameterCode.GameCenterVerification, gameCenterVerificationCommon);
			// Reading GameCenterId here means a null verification object throws before the request
			// is complete.
			Parameters.Add((byte) ParameterCode.GameCenterId, gameCenterVerificationCommon.GameCenterId);
			Parameters.Add((byte) ParameterCode.DeviceId, deviceId);
		}

		public override bool Encrypt => true;

		public override MessageSubCode MessageSubCode => MessageSubCode.LoadExistingAccountGameCenter;
	}
}
