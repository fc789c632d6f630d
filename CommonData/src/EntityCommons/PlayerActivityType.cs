/*
 * Activity kinds; Alliance is an alias equal to PlayerAllianceInvite, which is 0.
 */
namespace CommonData.EntityCommons
{
    public enum PlayerActivityType
    {
        PlayerAllianceInvite,
        Attack,
        Alliance = PlayerAllianceInvite,
    }
}
