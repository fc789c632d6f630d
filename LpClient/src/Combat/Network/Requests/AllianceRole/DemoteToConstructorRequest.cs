/*
 * Builds a request that demotes the target player to the constructor role, sending only that
 * player's id; both the short callback and an ErrorCode-and-byte callback go to the base request.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

namespace Combat.Network.Requests.AllianceRole
{
    public class DemoteToConstructorRequest : GameNetworkRequest 
    {
		public DemoteToConstructorRequest(Guid targetPlayerId, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
            : base(callBack, reverseCallBack)
	    {
		    Parameters.Add((byte)ClientParameterCode.TargetPlayerId, targetPlayerId);
	    }

	    public override MessageSubCode MessageSubCode { 
		    get { 
			    return MessageSubCode.DemoteToConstructor;
		    }                                
	    }
    }
}
