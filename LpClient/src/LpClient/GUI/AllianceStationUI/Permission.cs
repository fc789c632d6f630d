/*
 * Station actions a member may be allowed to take, implicitly numbered zero to seven.
 */
namespace LpClient.GUI.AllianceStationUI
{
    public enum Permission
    {
        StartHeal,
        ContributeHeal,
        Activate,
        Deactivate,
        EditLayout,
        Attack,
        StartRaid,
        SellRelic
    }
}
