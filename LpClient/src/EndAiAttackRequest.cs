/*
 * Reports the end of an AI battle under EndAiBattle. It sends the outcome, killed unit ids, attack
 * id, raw input bytes and daily-task data, and receives an EndAiAttackResultCommon.
 */
using System;
using System.Linq;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

public class EndAiAttackRequest : GameNetworkRequest<EndAiAttackResultCommon>
{
    public override MessageSubCode MessageSubCode
    {
        get { return MessageSubCode.EndAiBattle; }
    }

    public EndAiAttackRequest(bool didAttackerWin, Guid[] killedUnitIds, Guid attackId, byte[] inputs, AttackDailyTasksCommon attackDailyTasksCommon, Action<short, EndAiAttackResultCommon> callBack)
        : base(callBack)
    {
        Parameters.Add((byte)ParameterCode.AttackerWon, didAttackerWin);
        // ToByteArray turns each Guid into a 16-byte array, so two ids send a byte[][] of two
        // 16-byte entries. killedUnitIds must not be null, since Select throws on null.
        Parameters.Add((byte)ParameterCode.TargetUnitIds, killedUnitIds.Select(u => u.ToByteArray()).ToArray());
        Parameters.Add((byte)ParameterCode.AttackId, attackId);
        Parameters.Add((byte)ParameterCode.BattleInput, inputs);
        Parameters.Add((byte)ParameterCode.AttackDailyTasksCommon, attackDailyTasksCommon);
    }
}
