/*
 * Requests daily-task chests under the GetDailyTasksChests subcode. They come back as a
 * ChestCommon array.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.DailyTasks
{
    public class GetDailyTasksChestsRequest : GameNetworkRequest<ChestCommon[]>
    {
        public GetDailyTasksChestsRequest(Action<short, ChestCommon[]> callBack)
            : base(callBack)
        {
        }

        /// <summary>
        /// Adds the day string under the Day key. The parameterless form sends no Day entry at all.
        /// </summary>
        public GetDailyTasksChestsRequest(string day, Action<short, ChestCommon[]> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.Day, day);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetDailyTasksChests; } }
    }
}
