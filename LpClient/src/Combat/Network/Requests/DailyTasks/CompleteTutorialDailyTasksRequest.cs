/*
 * Completes a batch of tutorial daily tasks in one CompleteTutorialDailyTasks request. The
 * callback gets only a short.
 */
using System;
using System.Linq;
using Combat.Network.Requests;
using CommonData.TypeEnums.DailyTasks;
using Common.NetworkCodes;

namespace Combat.Network.Requests.DailyTasks
{
    public class CompleteTutorialDailyTasksRequest : GameNetworkRequest
    {
        public CompleteTutorialDailyTasksRequest(DailyTaskType[] taskTypes, Action<short> callBack)
            : base(callBack)
        {
            // Converts each enum to its int value and keeps the order, so two task types become an
            // int[] of length two. A null array makes Select throw ArgumentNullException before
            // anything is added.
            var taskTypesAsByte = taskTypes.Select(t => (int)t).ToArray();

            Parameters.Add((byte)ParameterCode.Type, taskTypesAsByte);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.CompleteTutorialDailyTasks; } }
    }
}
