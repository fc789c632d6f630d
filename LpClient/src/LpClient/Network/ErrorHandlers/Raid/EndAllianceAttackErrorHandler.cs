/*
 * Ties the end-alliance-attack request to IgnoreErrorHandler, which defines all of its error
 * handling.
 */
using Common.NetworkCodes;
using Common.NetworkCodes.RequestErrorCodes;

namespace LpClient.Network.ErrorHandlers.Raid
{
    public class EndAllianceAttackErrorHandler : IgnoreErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.EndAllianceAttack; }
        }
    }
}
