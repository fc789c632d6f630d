/*
 * Asks for unique daily tasks with no parameters. The GetUniqueDailyTasks subcode picks the
 * operation, and the callback receives a UniqueDailyTaskCommon array.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.DailyTasks
{
    public class GetUniqueDailyTasksRequest : GameNetworkRequest<UniqueDailyTaskCommon[]>
    {
        public GetUniqueDailyTasksRequest(Action<short, UniqueDailyTaskCommon[]> callBack)
            : base(callBack)
        {
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetUniqueDailyTasks; } }
    }
}
