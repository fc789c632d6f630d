/*
 * View that shows a station's status as one of four labelled states with tooltips, or as empty
 * through SetEmpty.
 */
namespace LpClient.AllianceStation
{
    public interface IStationStateInfoView
    {
        void SetUnderAttack(string text, string toolTip);
        void SetUnderMaintenance(string underMaintenanceMainText, string underMaintenanceCostText, string toolTip);
        void SetDeactivated(string text, string toolTip);
        void SetBroken(string text, string toolTip);
        void SetEmpty();
    }
}
