/*
 * Builds the StopEditMode request for one target, whose Guid goes into the parameters under the
 * TargetId code. Only the Action<short> callback is passed to the base request, and the Guid is
 * not kept in a property.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Combat.Network.Requests.StationBuilding
{
    /// <summary>
    /// Request for stopping the edit mode
    /// </summary>
    public class StopEditModeRequest : GameNetworkRequest
    {
        public StopEditModeRequest(Guid targetId, Action<short> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)MessageParameterCode.TargetId, targetId);
        }

        /// <summary>
        /// <see cref="GameNetworkRequest.MessageSubCode"/>
        /// </summary>
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.StopEditMode; }
        }
    }
}
