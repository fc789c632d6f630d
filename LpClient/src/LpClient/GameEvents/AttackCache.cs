/*
 * Keeps details of the latest attack start: the constructor subscribes to AttackStartEvent, and
 * each event overwrites the attack type, id and level difference. The galaxy object is assigned
 * from outside, and the type, subtype and target id are read from it. Dispose removes the
 * subscription, and the finalizer also calls it.
 */
using System;
using CommonData;
using CommonData.EntityCommons;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Player;
using Common.Enum;
using Common.Logic;
using CommonData.TypeEnums;
using LpClient.Drone;
using LpClient.UIRevamped;

namespace LpClient.GameEvents
{
    public class AttackCache : IDisposable
    {
        public AttackCache()
        {
            Events.AddListener<AttackStartEvent>(HandleEvent);
        }

        public AttackType CurrentAttackType { get; private set; }

        public GalaxyObjectType CurrentGalaxyObjectType => (GalaxyObjectType) GalaxyObject.Type;

        public byte GalaxyObjectSubType => GalaxyObject.SubType;

        // NOTE it's safest to get GalaxyObject.TargetId for enemy target
        public Guid TargetId => GalaxyObject.TargetId;

        public NewGalaxyObjectCommon GalaxyObject { get; set; }

        public Guid CurrentAttackId { get; private set; }

        public int LevelDifference { get; private set; }

        ~AttackCache()
        {
            Dispose();
        }

        /// <summary>
        /// A later event replaces all three values at once.
        /// </summary>
        private void HandleEvent(AttackStartEvent e)
        {
            CurrentAttackType = e.AttackType;
            CurrentAttackId = e.AttackId;
            LevelDifference = e.LevelDifference;
        }

        public void Dispose()
        {
            Events.RemoveListener<AttackStartEvent>(HandleEvent);
        }
    }
}
