/*
 * Fetches a StationBuildingEditorCommon for one station under GetEditor, sending the station id
 * under TargetStationId.
 */
using System;
using CommonData.EntityCommons;
using Common.NetworkCodes;

namespace Combat.Network.Requests.StationBuilding
{
    public class GetEditorRequest : GameNetworkRequest<StationBuildingEditorCommon>
	{
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetEditor; }
        }

        /// <summary>
        /// This constructor also takes a reverse callback, with an ErrorCode and a byte, and passes
        /// it to the base beside the normal callback.
        /// </summary>
        public GetEditorRequest(Guid targetId, Action<short, StationBuildingEditorCommon> callBack,
            Action<ErrorCode, byte> reverseCallBack) : base(callBack, reverseCallBack)
		{
			Parameters.Add((byte)ParameterCode.TargetStationId, targetId);
		}
	}
}
