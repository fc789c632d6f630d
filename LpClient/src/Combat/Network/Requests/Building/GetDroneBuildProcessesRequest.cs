/*
 * Requests the list of drone build processes with no parameters. The GetDroneBuildProcesses
 * subcode alone selects the operation, and the callback gets a DroneBuildProcessCommon array.
 */
using System;
using Combat.Network.Requests;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Building
{
    public class GetDroneBuildProcessesRequest : GameNetworkRequest<DroneBuildProcessCommon[]>
    {
        public GetDroneBuildProcessesRequest(Action<short, DroneBuildProcessCommon[]> callBack)
            : base(callBack)
        {
        }

        public override MessageSubCode MessageSubCode { get { return MessageSubCode.GetDroneBuildProcesses; } }
    }
}
