/*
 * Builds the UpgradeUnitType request. The unit type goes into the parameters under the Type code,
 * cast to a byte, and the gems count is added as an int under the UnitXpCost code. The callback is
 * handed to the base request.
 */
using System;
using CommonData.TypeEnums;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Unit
{
    /// <summary>
    /// Request for upgrading a unit
    /// </summary>
    public class UpgradeUnitRequest : GameNetworkRequest
    {
        public UpgradeUnitRequest(UnitType unitType, int gems, Action<short> callBack)
            : base(callBack)
        {
            Parameters.Add((byte)MessageParameterCode.Type, (byte)unitType);
            Parameters.Add((byte)MessageParameterCode.UnitXpCost, gems);
        }

        /// <summary>
        /// <see cref="GameNetworkRequest.MessageSubCode"/>
        /// </summary>
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.UpgradeUnitType; }
        }
    }
}
