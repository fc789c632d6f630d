/*
 * Reports the end of a player battle under EndBattle. It sends the target player, battle id,
 * outcome, killed units, inputs and daily-task data, and receives an EndAttackResponseCommon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class EndAttackRequest : GameNetworkRequest<EndAttackResponseCommon>
{
    public override MessageSubCode MessageSubCode { get { return MessageSubCode.EndBattle; } }

    public EndAttackRequest(Guid targetPlayerId, Guid battleId, bool didAttackerWin, Guid[] killedUnitIds, byte[] inputs, AttackDailyTasksCommon attackDailyTasksCommon, Action<short, EndAttackResponseCommon> callBack)
        : base(callBack)
    {
        // The list is built up front so that TargetUnitIds is always sent, as an empty array when
        // killedUnitIds is null.
        var targetUnitIds = new List<byte[]>();

        if(killedUnitIds != null)
        { 
            // Each Guid becomes a 16-byte array; three ids give three 16-byte entries, in the
            // order given.
            targetUnitIds.AddRange(killedUnitIds.Select(t => t.ToByteArray()));
        }

        Parameters.Add((byte) ParameterCode.TargetPlayerId, targetPlayerId);
        Parameters.Add((byte) ParameterCode.BattleId, battleId);
        Parameters.Add((byte) ParameterCode.AttackerWon, didAttackerWin);
        Parameters.Add((byte)ParameterCode.TargetUnitIds, targetUnitIds.ToArray());
        Parameters.Add((byte)ParameterCode.BattleInput, inputs);
        Parameters.Add((byte)ParameterCode.AttackDailyTasksCommon, attackDailyTasksCommon);
    }
}
