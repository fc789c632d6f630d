/*
 * Builds the StartEditMode request for one target, whose Guid goes into the parameters under the
 * TargetId code. Unlike the stop request, it passes the base both the Action<short> callback and a
 * second callback that takes an ErrorCode and a byte.
 */
using System;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Combat.Network.Requests.StationBuilding
{
    /// <summary>
    /// Request for starting the edit mode
    /// </summary>
    public class StartEditModeRequest : GameNetworkRequest
    {
        public StartEditModeRequest(Guid targetId, Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
            : base(callBack, reverseCallBack)
        {
            Parameters.Add((byte)MessageParameterCode.TargetId, targetId);
        }
        
        /// <summary>
        /// <see cref="GameNetworkRequest.MessageSubCode"/>
        /// </summary>        
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.StartEditMode; }
        }
    } 
}
