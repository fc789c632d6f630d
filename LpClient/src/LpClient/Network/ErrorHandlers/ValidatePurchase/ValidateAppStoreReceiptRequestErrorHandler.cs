/*
 * Ties the app-store receipt validation request to NoReactionErrorHandler, which defines all of
 * its error handling.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.ValidatePurchase
{
    public class ValidateAppStoreReceiptRequestErrorHandler : NoReactionErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.ValidateAppStoreReceipt; }
        }
    }
}
