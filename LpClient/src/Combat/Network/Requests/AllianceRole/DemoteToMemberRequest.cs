/*
 * Builds a request that demotes the target player to member, keyed by the TargetPlayerId code; the
 * base receives the short callback plus a callback taking an ErrorCode and a byte.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Combat.Network.Requests.AllianceRole
{
    public class DemoteToMemberRequest : GameNetworkRequest 
    {
		public DemoteToMemberRequest(Guid targetPlayerId, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
            : base(callBack, reverseCallBack)
	    {
		    Parameters.Add((byte)ClientParameterCode.TargetPlayerId, targetPlayerId);
	    }

	    public override MessageSubCode MessageSubCode { 
		    get { 
			    return MessageSubCode.DemoteToMember;
		    }                                
	    }
    }
}
