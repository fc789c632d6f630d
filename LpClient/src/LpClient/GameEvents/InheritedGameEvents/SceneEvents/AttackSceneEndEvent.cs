/*
 * Collects the outcome of an attack scene: reward, attack type, game mode, result cause, winner
 * flag, duration, command count and overseer details. These are settable properties filled after
 * the parameterless constructor, and unset ones keep their defaults, such as a null Reward and
 * zero counts.
 */
using Combat;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.SceneEvents
{
    public class AttackSceneEndEvent : NetworkHandlingEvent
    {
        public AttackSceneEndEvent() { }

        public ResourceGroupCommon Reward { get; set; }

        public AttackType AttackType { get; set; }
        public int LevelDifference { get; set; }
        public GameMode GameMode { get; set; }
        public AttackResultCause AttackResultCause { get; set; }
        public bool DidAttackerWin { get; set; }
        public int AttackDuration { get; set; }
        public int TotalCommandCount { get; set; }
        public bool IsOverseer { get; set; }
        public string LayoutHumanId { get; set; }
        public int OverseerStepId { get; set; }
        public int MainLevel { get; set; }
    }
}
