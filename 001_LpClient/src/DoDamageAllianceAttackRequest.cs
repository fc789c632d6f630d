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
		// Each killed unit Guid is turned into its 16-byte array, so key 143 holds a byte[][]; an
		// empty array sends an empty list.
		var list = new List<byte[]>();
		list.AddRange(killedUnitIds.Select(t => t.ToByteArray()).ToArray());

		// Key 143 carries unit ids in the same byte[][] form as EndAllianceAttackRequest; a null
		// killedUnitIds throws in Select.
		Parameters.Add(143, list.ToArray());
		Parameters.Add(139, targetStationId);
		Parameters.Add(131, allianceId);
		Parameters.Add(140, targetAllianceId);
		Parameters.Add(137, raidId);
		Parameters.Add(211, damageStates);
		Parameters.Add(132, raidAttackId);
		Parameters.Add(201, isWon);
		Parameters.Add(205, replayBytes);
		// Key 16 tells the server whether this is the last damage request.
		Parameters.Add(16, isLastRequest);
	}

	public override MessageSubCode MessageSubCode { 
		get { 
			return MessageSubCode.DoAllianceAttackDamage;
		}
	}		
}
