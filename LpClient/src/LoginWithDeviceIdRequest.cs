/*
 * Encrypted Login request that sends a device id and returns a string, or null if the payload is
 * not a string.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

public class LoginWithDeviceIdRequest : LoginNetworkRequest<string>
{
	public LoginWithDeviceIdRequest(string deviceId, Action<short, string> callBack) : base(callBack)
	{
		Parameters.Add((byte) ParameterCode.DeviceId, deviceId);
	}

	public override bool Encrypt => true;

	public override MessageSubCode MessageSubCode => MessageSubCode.LoginWithDeviceId;
}
