/*
 * Builds a request that makes the target player alliance leader, sending only that player's id; a
 * second callback taking an ErrorCode and a byte also goes to the base.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Combat.Network.Requests.AllianceRole
{
    public class AssignLeaderRequest : GameNetworkRequest 
    {
		public AssignLeaderRequest(Guid targetPlayerId, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
            : base(callBack, reverseCallBack)
	    {
		    Parameters.Add((byte)ClientParameterCode.TargetPlayerId, targetPlayerId);
	    }

	    public override MessageSubCode MessageSubCode { 
		    get { 
			    return MessageSubCode.AssignLeader;
		    }                                
	    }
    }
}
