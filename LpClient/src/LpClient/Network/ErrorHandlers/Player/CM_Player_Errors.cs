/*
 * Sets error handling for player requests. Player creation failures are returned without any
 * reaction. Chest redemption failures show a non-reloading popup. A denied raid attack sends the
 * player back to the galaxy map.
 */
using System;
using Common.NetworkCodes;

#region

#endregion

namespace LpClient.Network.ErrorHandlers.Player
{
    public class CreatePlayerErrorHandler : NoReactionErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.CreatePlayer; }
        }

        #endregion

        #endregion
    }

    public class RedeemChestErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.RedeemChest; }
        }

        #endregion

        #endregion
    }

    public class StartRaidAttackErrorHandler : ForceToGalaxyMapErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.StartRaidAttack; }
        }

        #endregion

        #endregion

        #region ForceToGalaxyMapErrorHandler

        /// <summary>
        /// No enum is given, so the denial popup is localized from the sub code and the sub error
        /// number alone.
        /// </summary>
        protected override Type GetSubErrorType()
        {
            return null;
        }

        #endregion
    }
}
