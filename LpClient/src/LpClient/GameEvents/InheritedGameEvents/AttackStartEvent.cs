/*
 * Describes an attack for network handling by its type and attack id; the constructor overload
 * chosen decides whether a target player id or a raid id is also filled. InstanceId,
 * LevelDifference and UseGem keep public setters, so callers fill them after construction.
 */
using System;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents
{
    public class AttackStartEvent : NetworkHandlingGenericEvent
    {
        public AttackStartEvent(AttackType attackType, Guid attackId)
        {
            AttackType = attackType;
            AttackId = attackId;
        }

        public AttackStartEvent(AttackType attackType, Guid attackId, Guid targetPlayerId)
        {
            AttackType = attackType;
            AttackId = attackId;
            TargetPlayerId = targetPlayerId;
        }

        /// <summary>
        /// This overload fixes the type to ActiveRaid and leaves TargetPlayerId at its default,
        /// while the two-argument type overload leaves both ids unset.
        /// </summary>
        public AttackStartEvent(Guid raidId, Guid attackId)
        {
            AttackType = AttackType.ActiveRaid;
            RaidId = raidId;
            AttackId = attackId;
        }

        public AttackType AttackType { get; private set; }
        public Guid AttackId { get; private set; }
        public Guid RaidId { get; private set; }
        public Guid TargetPlayerId { get; private set; }
        public Guid InstanceId { get; set; }
        public int LevelDifference { get; set; }
        public bool UseGem { get; set; }
    }
}
