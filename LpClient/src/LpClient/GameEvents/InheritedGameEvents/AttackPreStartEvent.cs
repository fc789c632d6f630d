/*
 * Carries a single attack type, assigned in the constructor and read-only afterwards.
 */
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class AttackPreStartEvent : GameEvent
    {
        public AttackPreStartEvent(AttackType attackType)
        {
            AttackType = attackType;
        }

        public AttackType AttackType { get; private set; }
    }
}
