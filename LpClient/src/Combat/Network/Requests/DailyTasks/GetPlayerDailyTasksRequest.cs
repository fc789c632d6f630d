/*
 * Fetches the player's daily tasks as a PlayerDailyTaskCommon array. The one boolean, getPlayTime,
 * is sent under the GetPlayTime key with the GetPlayerDailyTasks subcode.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.DailyTasks
{
    public class GetPlayerDailyTasksRequest : GameNetworkRequest<PlayerDailyTaskCommon[]>
    {
        public GetPlayerDailyTasksRequest(bool getPlayTime, Action<short, PlayerDailyTaskCommon[]> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.GetPlayTime, getPlayTime);
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetPlayerDailyTasks; } }
    }
}
