/*
 * Bundles the daily task data for an attack with whether the attacker won and the attack type; all
 * three are set once in the constructor and are read-only afterwards.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.DailyTasks
{
    public class AttackDailyTasksRecordedEvent : GameEvent
    {
        public AttackDailyTasksRecordedEvent(AttackDailyTasksCommon combatDailyTasksCommon, bool didAttackerWin, AttackType attackType)
        {
            CombatDailyTasksCommon = combatDailyTasksCommon;
            DidAttackerWin = didAttackerWin;
            AttackType = attackType;
        }

        public AttackDailyTasksCommon CombatDailyTasksCommon { get; private set; }
        public bool DidAttackerWin { get; private set; }
        public AttackType AttackType { get; private set; }
    }
}
