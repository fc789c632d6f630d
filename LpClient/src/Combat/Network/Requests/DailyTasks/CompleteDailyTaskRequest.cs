/*
 * Marks one daily task as complete under the CompleteDailyTask subcode. The callback receives only
 * a short.
 */
using System;
using Combat.Network.Requests;
using CommonData.TypeEnums.DailyTasks;
using Common.NetworkCodes;

namespace Combat.Network.Requests.DailyTasks
{
    public class CompleteDailyTaskRequest : GameNetworkRequest
    {
        public CompleteDailyTaskRequest(DailyTaskType dailyTaskType, Action<short> callBack)
            : base(callBack)
        {
            // The task type is sent as its int value rather than as the enum type.
            Parameters.Add((byte)ParameterCode.DailyTaskType, (int)dailyTaskType);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.CompleteDailyTask; } }
    }
}
