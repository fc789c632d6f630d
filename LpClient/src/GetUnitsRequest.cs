/*
 * Builds the GetUnits request, which adds no parameters. Because it is the generic
 * GameNetworkRequest over UnitCommon arrays, its callback takes a short and an array of units.
 */
using System;
using CommonData.EntityCommons;
using Combat.Network.Requests;
using Common.NetworkCodes;

    /// <summary>
    /// GetUnitsRequest
    /// </summary>
    public class GetUnitsRequest : GameNetworkRequest<UnitCommon[]>
    {
        public GetUnitsRequest(Action<short, UnitCommon[]> callBack)
            : base(callBack)
        {
        }

        /// <summary>
        /// <see cref="GameNetworkRequest.MessageSubCode"/>
        /// </summary>
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetUnits; }
        }
    }
