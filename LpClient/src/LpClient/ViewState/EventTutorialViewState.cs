/*
 * Runs the tutorial event attack without any server round trip. Initialize loads the buildings and
 * units from the local tutorial layout and adds squad buttons for each distinct dropship.
 * StartAttack charges the level-based gem cost and then builds the EventAttackStartCommon itself,
 * with a new attack id and the damage states saved by EventTutorialPersistence. It then fires the
 * start events and switches to the Attack state. The constructor calls SetState(false) on the home
 * button before anything else runs.
 */
using System;
using System.Collections.Generic;

using Common.NetworkCodes;
using Combat;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using LpClient.Utility;
using LpClient.Network;
using LpClient.Combat.UI;
using LpClient.BuildingSystem;
using CommonData.EntityCommons;
using Assets.UnityPackages.Common.ClientRequests.Player;
using LpClient.GalaxyMap.Objects;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.Player;

namespace LpClient.ViewState
{
    public class EventTutorialViewState : ViewStateBase
    {
        /// <summary>
        /// A SquadButtonManager is used here rather than the ViewSquadButtonManager that other view
        /// states pass to the base.
        /// </summary>
        private readonly SquadButtonManager _squadButtonManager;
        private Guid _eventId;

        public EventTutorialViewState(OwnBuildingManager ownBuildingManager, OwnPlayerManager ownPlayerManager, SquadButtonManager squadButtonManager, UnityEngine.Transform homeButton) : 
            base(ownBuildingManager, ownPlayerManager)
        {
            homeButton.SetState(false);
            _squadButtonManager = squadButtonManager;
            _eventId = Guid.Empty;
        }

        public override void Initialize()
        {
            Buildings = LayoutLoader.LoadTutorialEventBuildings();

            PlayerCommon player = new PlayerCommon()
            {
                Id = Guid.Empty, 
                Name = ClientCache.AttackCache.GalaxyObject.GetName(),
                TotalXP = Common.Constants.Conf.Instance.PlayerConstant.LevelThreshold[1]
            };

            Player = player;

            UnitCommon[] units = LayoutLoader.LoadTutorialEventUnits();

            EventBuildingDamageStateCommon[] damages = EventTutorialPersistence.LoadDamages();

            bool isOnlyAttacker = true;

            // Collects dropship ids in order of first appearance; for example, units on A, A, B
            // give [A, B].
            List<Guid> distinctDropships = new List<Guid>();
            foreach (UnitCommon tempVar in units)
            {
                if (!distinctDropships.Contains(tempVar.DropshipId))
                {
                    distinctDropships.Add(tempVar.DropshipId);
                }
            }

            // No request aggregator is involved here, so the completion callback has nothing to
            // signal.
            _squadButtonManager.AddEventSquadButtons(units, distinctDropships.ToArray(), isOnlyAttacker, false, () => { });
        }

        public override void StartAttack(Action onAttackStartDecided)
        {
            var eventValues = Common.Constants.Conf.Instance.EventConstant;

            // The gem cost is indexed by the player's own level, so that level must be within the
            // table.
            int gemValue = eventValues.AttackCostForPlayerLevel[ClientCache.OwnPlayer.Level];

            OwnPlayerManager.CheckAndReduceResources(gemValue, (resources, gems) =>
            {
                onAttackStartDecided();

                GameStateManager.Instance.DeactivateCurrentState(GameState.GameState.Attack);

                Events.Fire(new AttackPreStartEvent(AttackType.EventAttack));

                // The damage states are reloaded at attack time, so the start record carries
                // whatever is saved at that moment.
                EventBuildingDamageStateCommon[] damages = EventTutorialPersistence.LoadDamages();

                EventAttackStartCommon attackStartCommon = new EventAttackStartCommon
                {
                    AttackId = Guid.NewGuid(), EventSubType = EventSubType.Tutorial,
                    PlanetLevel = (int)OwnBuildingManager.Planet.Level,
                    DamageStates = damages
                };

                ClientCache.EventAttackStartCommon = attackStartCommon;

                AttackStartEvent attackStartEventData = new AttackStartEvent(AttackType.EventAttack, attackStartCommon.AttackId);
                attackStartEventData.InstanceId = attackStartCommon.InstanceId;
                int attackerLevel = ClientCache.OwnPlayer.Level;
                int defenderLevel = ClientCache.AttackCache.GalaxyObject.Level;
                // Defender level minus attacker level, for example 3 - 7 = -4.
                int levelDifference = defenderLevel - attackerLevel;

                attackStartEventData.LevelDifference = levelDifference;
                Events.Fire(attackStartEventData);

                ClientCache.CombatGameMode = GameMode.EventTutorial;

                GameStateManager.Instance.SwitchState(GameState.GameState.Attack);
            });
        }
    }
}
