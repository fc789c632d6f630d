/*
 * Builds the RedeemChest request in three overloads. All of them send the chest id, the source
 * type and the alliance-donation flag, and they differ in one extra key: none, a GameDay string,
 * or a LootShipId. The source type always travels as its int value, and the callback receives only
 * a short.
 */
using System;
using Combat.Network.Requests;
using CommonData.TypeEnums;
using Common.NetworkCodes;

namespace Combat.Network.Requests.DailyTasks
{
    public class RedeemChestRequest : GameNetworkRequest
    {
        public override MessageSubCode MessageSubCode { get { return MessageSubCode.RedeemChest; } }

        /// <summary>
        /// The base form sends three keys, with no day or loot ship attached.
        /// </summary>
        public RedeemChestRequest(Guid chestId, ChestSourceType chestSourceType, bool donateToAlliance, Action<short> callBack) : base(callBack)
        {
            // The cast to int sends the enum as a plain number; a member with value 2 goes out as
            // 2.
            Parameters.Add((byte)ParameterCode.ChestSourceType, (int)chestSourceType);
            Parameters.Add((byte)ParameterCode.ChestId, chestId);
            Parameters.Add((byte)ParameterCode.RedeemChestDonations, donateToAlliance);
        }

        /// <summary>
        /// The game day goes under GameDay as the caller's string, unparsed.
        /// </summary>
        public RedeemChestRequest(Guid chestId, ChestSourceType chestSourceType, string gameDay, bool donateToAlliance, Action<short> callBack) : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.ChestSourceType, (int)chestSourceType);
            Parameters.Add((byte)ParameterCode.ChestId, chestId);
            Parameters.Add((byte)ParameterCode.GameDay, gameDay);
            Parameters.Add((byte)ParameterCode.RedeemChestDonations, donateToAlliance);
        }

        /// <summary>
        /// This overload is told apart from the first by its arity: the leading Guid is the loot
        /// ship and the second is the chest.
        /// </summary>
        public RedeemChestRequest(Guid lootShipId, Guid chestId, ChestSourceType chestSourceType, bool donateToAlliance, Action<short> callBack) : base(callBack)
        {
            Parameters.Add((byte)ParameterCode.ChestSourceType, (int)chestSourceType);
            Parameters.Add((byte)ParameterCode.LootShipId, lootShipId);
            Parameters.Add((byte)ParameterCode.ChestId, chestId);
            Parameters.Add((byte)ParameterCode.RedeemChestDonations, donateToAlliance);
        }

    }
}
