/*
 * Requests config version data, either by language or by the current version string; the callback
 * receives a GetConfigResponseCommon.
 */
using System;
using Combat.Network.Requests;
using Common.Enum;
using Common.NetworkCodes;
using CommonData.EntityCommons;

public class GetConfigVersionRequest : GameNetworkRequest<GetConfigResponseCommon>
{
	/// <summary>
	/// This constructor sends only a Locale byte, and the version constructor sends only the
	/// version string, so no request carries both.
	/// </summary>
	public GetConfigVersionRequest(Language language, Action<short, GetConfigResponseCommon> callBack) : base(callBack)
	{
		Parameters.Add((byte) ClientParameterCode.Locale, (byte) language);
	}

	public GetConfigVersionRequest(string commonVersion, Action<short, GetConfigResponseCommon> callBack) : base(callBack)
	{
		Parameters.Add((byte) ParameterCode.GameConfigVersion, commonVersion);
	}

	public override MessageSubCode MessageSubCode => MessageSubCode.GetConfigVersion;
}
