/*
 * Groups the fixed texts for combat: waypoint and spawn errors, a targeted captured outpost, the
 * combat countdown, time left, replay controls and an empty modifier slot.
 */
namespace Common.Localization
{
    public class AttackLocalizationData
    {
        public string AttackWayPointFail { get; set; }

        public string CapturedOutpostTargeted { get; set; }
        public string InvalidSpawnPosition { get; set; }
        public string CombatBeginIn { get; set; }

        public string TimeLeft { get; set; }

        public string ReplaySpeed { get; set; }
        public string ReplayPlayAgain { get; set; }
        public string ModifierSlotEmpty { get; set; }
    }
}
