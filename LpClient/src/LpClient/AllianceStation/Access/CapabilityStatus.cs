/*
 * Result of checking whether a station action may run. Invalid is -1, so Ok is zero and each later
 * member counts up by one in declaration order.
 */
namespace LpClient.AllianceStation.Access
{
    public enum CapabilityStatus
    {
        Invalid = -1,
        Ok,
        NoWarpGate,
        WarpGateBroken,
        WarpGateNotCharged,
        BankBroken,
        AnotherRaidOnGoing,
        NotParticipated,
        NotEnoughAllianceCredit,
        TooManyDeactivated,
        AttackOnCooldown,
        WarpGateInactive,
        BankInactive,
        NoRaidForThisStation,
        NotAllowed
    }
}
