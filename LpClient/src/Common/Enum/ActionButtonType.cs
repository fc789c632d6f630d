namespace Common.Enum
{
    /// <summary>
    /// Values are stored numbered, so appending new ones is the only way to keep existing values
    /// stable.
    /// </summary>
    public enum ActionButtonType
    {
        // Button for a single player to host a defense hour.  Also Joins a single-player Joint event guest FSD.
        JoinEvent = 0,

        // Button for players to join a defense
        Defend = 1,

        // Button for players in a given alliance to donate resources to an alliance event.
        Donate = 2,

        // Button for players to join in with repairing an alliance station
        ContributeRepair = 3,
        
        // Button show nothing
        None = 4,
        
        // Button that shows the reward claim chest popup
        ClaimChestDonate = 5
    }
}
