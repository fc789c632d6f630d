/*
 * Builds the InstantCompleteUnitUpgrade request for one unit type. The type is added under the
 * Type code, cast to a byte. The timestamp is added under the Date code as the string that
 * DateTimeToStringConverter makes from it, not as a DateTime.
 */
using System;
using CommonData.TypeEnums;
using Common.Logic;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Unit
{
    /// <summary>
    /// Instant complete unit upgrade request
    /// </summary>
    public class InstantCompleteUnitUpgradeRequest : GameNetworkRequest
    {
        public InstantCompleteUnitUpgradeRequest(UnitType type, DateTime timestamp, Action<short> callBack) : base(callBack)
        {
            Parameters.Add((byte)MessageParameterCode.Type, (byte)type);
            Parameters.Add((byte)MessageParameterCode.Date, DateTimeToStringConverter.GetString(timestamp));
        }

        /// <summary>
        /// <see cref="GameNetworkRequest.MessageSubCode"/>
        /// </summary>
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.InstantCompleteUnitUpgrade; }
        }
    }
}
