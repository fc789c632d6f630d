/*
 * Encrypted Login request that sends the Game Center verification object, its GameCenterId again
 * under a separate key, and the device id. The result arrives as a ConnectGameCenterResultCommon.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;
using CommonData;
using CommonData.EntityCommons;

namespace Common.ClientRequests.Login
{
	public class ConnectGameCenterRequest : LoginNetworkRequest<ConnectGameCenterResultCommon>
	{
		public ConnectGameCenterRequest(GameCenterVerificationCommon gameCenterVerificationCommon, string deviceId,
		                                Action<short, ConnectGameCenterResultCommon> callBack, Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			Parameters.Add((byte) ParameterCode.GameCenterVerification, gameCenterVerificationCommon);
			// gameCenterVerificationCommon must be non-null, because reading GameCenterId here
			// throws otherwise.
			Parameters.Add((byte) ParameterCode.GameCenterId, gameCenterVerificationCommon.GameCenterId);
			Parameters.Add((byte) ParameterCode.DeviceId, deviceId);
		}

		/// <summary>
		/// This constructor sends the same parameters but takes no reverse callback, so
		/// CallTheReverseCallBack does nothing for requests built with it.
		/// </summary>
		public ConnectGameCenterRequest(GameCenterVerificationCommon gameCenterVerificationCommon, string deviceId,
		                                Action<short, ConnectGameCenterResultCommon> callBack)
			: base(callBack)
		{
			Parameters.Add((byte) ParameterCode.GameCenterVerification, gameCenterVerificationCommon);
			Parameters.Add((byte) ParameterCode.GameCenterId, gameCenterVerificationCommon.GameCenterId);
			Parameters.Add((byte) ParameterCode.DeviceId, deviceId);
		}

		public override bool Encrypt => true;

		public override MessageSubCode MessageSubCode => MessageSubCode.ConnectGameCenter;
	}
}
