/*
 * Ties the Google Play purchase validation request to NoReactionErrorHandler, which defines all of
 * its error handling.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.ValidatePurchase
{
    public class ValidateGooglePlayPurchaseRequestErrorHandler : NoReactionErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.ValidateGooglePlayPurchase; }
        }
    }
}
