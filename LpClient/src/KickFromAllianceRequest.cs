/*
 * Builds a request to remove the target player from the alliance, sending that player's id; a
 * second callback taking an ErrorCode and a byte also reaches the base.
 */
using System;

using CommonData.TypeEnums;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class KickFromAllianceRequest : GameNetworkRequest 
{
    public KickFromAllianceRequest(Guid targetPlayerId, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
        : base(callBack, reverseCallBack)
    {
		Parameters.Add((byte)ClientParameterCode.TargetPlayerId, targetPlayerId);
    }

    public override MessageSubCode MessageSubCode { 
        get { 
            return MessageSubCode.KickFromAlliance;
        }                                
    }
}
