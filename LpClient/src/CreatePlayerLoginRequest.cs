/*
 * Encrypted Login request that sends a country code under Locale and delivers a string result,
 * which is null if the payload is not a string.
 */
using System;
using Combat.Network.Requests;
using Common.Enum;
using Common.NetworkCodes;

public class CreatePlayerLoginRequest : LoginNetworkRequest<string>
{
	public CreatePlayerLoginRequest(string countryCode, Action<short, string> callBack) : base(callBack)
	{
		Parameters.Add((byte) ClientParameterCode.Locale, countryCode);
	}

	public override bool Encrypt => true;

	public override MessageSubCode MessageSubCode => MessageSubCode.CreateLogin;
}
