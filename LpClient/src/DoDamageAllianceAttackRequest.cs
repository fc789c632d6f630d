/*
 * Builds the request that reports damage from an alliance attack: building damage states, the
 * station, alliance and raid ids, the attack id, the outcome, replay bytes, whether this is the
 * last request, and the killed units.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.NetworkCodes;

using CommonData.TypeEnums;
using CommonData.EntityCommons;

using Combat.Network.Requests;

public class DoDamageAllianceAttackRequest : GameNetworkRequest<BuildingHealthStateCommon[]>
{
	public DoDamageAllianceAttackRequest(BuildingDamageStateCommon[] damageStates, Guid targetStationId, Guid allianceId, Guid targetAllianceId, Guid raidId, Guid raidAttackId, bool isWon, bool isLastRequest, Guid[] killedUnitIds, byte[] replayBytes, Action<short, BuildingHealthStateCommon[]> callBack, Action<ErrorCode, byte> errorCallBack)
		: base(callBack, errorCallBack)
	{
		// Each Guid becomes its 16-byte array, so UnitId carries an array of byte arrays; an empty
		// killedUnitIds yields an empty array, and a null one makes Select throw.
		var list = new List<byte[]>();
		list.AddRange(killedUnitIds.Select(t => t.ToByteArray()).ToArray());

		Parameters.Add((byte)ClientParameterCode.UnitId, list.ToArray());
		Parameters.Add((byte)ClientParameterCode.StationId, targetStationId);
		Parameters.Add((byte)ClientParameterCode.AllianceId, allianceId);
		Parameters.Add((byte)ClientParameterCode.TargetAllianceId, targetAllianceId);
		Parameters.Add((byte)ClientParameterCode.RaidId, raidId);
		Parameters.Add((byte)ClientParameterCode.StationBuilding, damageStates);
		// The raid attack id is sent under the BattleId code.
		Parameters.Add((byte)ClientParameterCode.BattleId, raidAttackId);
		Parameters.Add((byte)ClientParameterCode.AttackWon, isWon);
		Parameters.Add((byte)ClientParameterCode.Input, replayBytes);
		Parameters.Add((byte)ClientParameterCode.LastRequest, isLastRequest);
	}

	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.DoAllianceAttackDamage;
		}
	}		
}
