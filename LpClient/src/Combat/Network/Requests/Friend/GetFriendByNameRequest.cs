/*
 * Searches for players by name. The name string is the only parameter, sent under the
 * GetFriendByName subcode, and the callback gets a PlayerNameCommon array that can hold several
 * entries.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Friend
{
    public class GetFriendByNameRequest : GameNetworkRequest<PlayerNameCommon[]>
    {
        public GetFriendByNameRequest(string name, Action<short, PlayerNameCommon[]> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.Name, name);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetFriendByName; } }
    }
}
