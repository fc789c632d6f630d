/*
 * Builds the GetUnitUpgrades request, which adds no parameters. It derives from the generic
 * GameNetworkRequest over UnitUpgradeCommon arrays, so its callback takes a short and an array of
 * upgrades.
 */
using System;
using CommonData.EntityCommons;
using Combat.Network.Requests;
using Common.NetworkCodes;

namespace Combat.Network.Requests.Unit
{
    /// <summary>
    /// Request for getting the unit upgrades
    /// </summary>
    public class GetUnitUpgradesRequest : GameNetworkRequest<UnitUpgradeCommon[]>
    {
        public GetUnitUpgradesRequest(Action<short, UnitUpgradeCommon[]> callBack) : base(callBack)
        {
        }

        /// <summary>
        /// <see cref="GameNetworkRequest.MessageSubCode"/>
        /// </summary> 
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetUnitUpgrades; }
        }
    }
}
