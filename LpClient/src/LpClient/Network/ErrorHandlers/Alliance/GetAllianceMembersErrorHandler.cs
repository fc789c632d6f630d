/*
 * Binds the GetAllianceMembers sub code to the inherited IgnoreErrorHandler behaviour.
 */
using Common.NetworkCodes;

namespace LpClient.Network.ErrorHandlers.Alliance
{
    public class GetAllianceMembersErrorHandler : IgnoreErrorHandler
    {
        public override MessageSubCode MessageSubCode
        {
            get { return MessageSubCode.GetAllianceMembers; }
        }
    }
}
