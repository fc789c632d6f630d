/*
 * Ties move-station-building rejections to ForceToGalaxyMapErrorHandler, with sub-error codes read
 * as StationErrorCode values.
 */
using System;
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.StationBuilding
{
    public class MoveStationBuildingErrorHandler : ForceToGalaxyMapErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.MoveStationBuilding; }
        }

        /// <summary>
        /// Tells the base class which enum the integer sub-code belongs to.
        /// </summary>
        protected override Type GetSubErrorType()
        {
            return typeof(StationErrorCode);
        }
    }
}
