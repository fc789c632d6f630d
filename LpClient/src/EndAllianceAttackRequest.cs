/*
 * Builds the request that ends an alliance attack, sending the raid id, the battle id and the lost
 * units.
 */
using System;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class EndAllianceAttackRequest : GameNetworkRequest
{
	public EndAllianceAttackRequest(Guid raidId, Guid battleId, Guid[] lostUnits, Action<short> callBack)
		: base(callBack)
	{
		var list = new System.Collections.Generic.List<byte[]>();
		// Each lost unit Guid becomes its 16-byte array, so an empty lostUnits sends an empty
		// array under UnitId.
		for (int i = 0; i < lostUnits.Length; ++i) {
			list.Add(lostUnits[i].ToByteArray());
		}

		Parameters.Add((byte)ClientParameterCode.RaidId, raidId);
		Parameters.Add((byte)ClientParameterCode.BattleId, battleId); 
		Parameters.Add((byte)ClientParameterCode.UnitId, list.ToArray());
	}
	
	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.EndAllianceAttack;
		}
	}	
}
