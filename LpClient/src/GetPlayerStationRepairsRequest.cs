/*
 * Requests the player's station repairs with no parameters under GetPlayerStationRepairs. The
 * reply is a bare Guid array rather than an entity type.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class GetPlayerStationRepairsRequest : GameNetworkRequest<Guid[]>
{
    public GetPlayerStationRepairsRequest(Action<short, Guid[]> callBack)
        : base(callBack)
    {
    }

    public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetPlayerStationRepairs; } }
}
