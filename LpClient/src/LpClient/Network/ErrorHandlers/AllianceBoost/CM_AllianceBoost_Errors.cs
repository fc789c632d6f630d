/*
 * Binds two alliance boost requests to shared error policies. A failed planet cultivator
 * activation shows a non-reloading popup through NoReloadErrorHandler. A failed personal boost
 * fetch is only logged and is reported to the caller as Ok through IgnoreErrorHandler.
 */
using Common.NetworkCodes;

#region

#endregion

namespace LpClient.Network.ErrorHandlers.AllianceBoost
{
    public class ActivatePlanetCultivatorErrorHandler : NoReloadErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.ActivatePlanetCultivator; }
        }

        #endregion

        #endregion
    }

    public class GetPersonalAllianceBoostErrorHandler : IgnoreErrorHandler
    {
        #region Properties

        #region ErrorHandler

        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetPersonalAllianceBoosts; }
        }

        #endregion

        #endregion
    }
}
