/*
 * Creates an alliance station from a byte subtype and a short galaxy slot number under the
 * CreateAllianceStation subcode. The callback receives a NewGalaxyObjectCommon.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class CreateAllianceStationRequest : GameNetworkRequest<NewGalaxyObjectCommon>
{
    public CreateAllianceStationRequest(byte subType, short galaxySlotNumber, Action<short, NewGalaxyObjectCommon> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.SubType, subType);
        Parameters.Add((byte)ParameterCode.GalaxySlotNumber, galaxySlotNumber);
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.CreateAllianceStation; } }
}
