/*
 * Builds a request to invite the target player to the alliance, sending the player's id; unlike
 * the role-change requests it passes only the short callback, with no ErrorCode callback.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Common.ClientRequests.Alliance
{
    public class InviteToAllianceRequest : GameNetworkRequest 
    {
        public InviteToAllianceRequest(Guid targetPlayerId, Action<short> callBack)
            : base(callBack)
        {
		    Parameters.Add((byte)ClientParameterCode.TargetPlayerId, targetPlayerId);
        }

        public override MessageSubCode MessageSubCode { 
            get { 
                return MessageSubCode.InviteToAlliance;
            }                                
        }
    }
}
