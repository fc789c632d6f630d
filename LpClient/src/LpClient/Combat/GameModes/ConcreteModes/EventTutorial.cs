/*
 * Offline event tutorial attack. Load fills the client cache with placeholder player data and runs
 * the callback once the local configuration has loaded. StartGame notifies the tutorial trigger
 * handler and starts recording. It loads the tutorial building layout with fresh attack and
 * instance ids, and persists building damage as it happens. Saved damage and destroyed buildings
 * are restored before loading ends, so progress carries over between attempts. No server is
 * contacted at the end; rewards are computed locally.
 */
using Common.Constants;
using Common.Constants.Event;
using Common.Logic;
using Common.MathUtils.FixedPointMath;
using Combat;
using Common.Enum;
using CommonData;
using CommonData.EntityCommons;
using LpClient.BuildingSystem.Building;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.GameState;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using System;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    public class EventTutorial : PlayerAttackBase
    {
        public override GameMode GameMode { get { return global::Combat.GameMode.EventTutorial; } }

        public override void StartGame()
        {
            EventTutorialTriggerHandler.Instance.StartAttack(CombatBuildingManager);

            int attacks = EventTutorialPersistence.GetAttacksDone();
            // The trigger fires only while the persisted count is 0; DoEndInternal increments it,
            // so later attacks skip it.
            if (attacks == 0)
            {
                EventTutorialTriggerHandler.Instance.Handle(EventTutorialTriggerEvent.SecondAttackStart);
            }
            Vcr.StartRecording();
            HandleEventAttackStart(new EventAttackStartCommon
            {
                AttackId = Guid.NewGuid(),
                InstanceId = Guid.NewGuid()
            });
            // Unsubscribed in DoEndInternal; the pairing keeps damage from being persisted twice.
            CombatBuildingManager.OnBuildingDamaged += HandleBuildingDamaged;
        }

        public override void Load(Action action)
        {
            ClientCache.OwnPlayer = new PlayerCommon() { Id = Guid.NewGuid() };
            ClientCache.CurrentSelectedPlayer = new PlayerCommon();
            ClientCache.OwnBuildings = new System.Collections.Generic.List<BuildingCommon>();
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon()
            {
                Type = (byte)CommonData.TypeEnums.GalaxyObjectType.EventObject,
            };

            // Each call to Load adds another handler, and none are removed here.
            ConfigurationLoader.Instance.OnConfigLoaded += s =>
            {
                action.Invoke();
            };
            ConfigurationLoader.Instance.UseLocalConfig = true;
            ConfigurationLoader.Instance.LoadCustomConfig();
        }

        private void HandleBuildingDamaged(Guid buildingid, FInt damage)
        {
            // Damage is converted with ToInt before it is persisted.
            EventTutorialPersistence.AddDamage(buildingid, damage.ToInt());
        }

        protected void HandleEventAttackStart(EventAttackStartCommon attackStart)
        {
            BuildingCommon[] buildingCommons = LayoutLoader.LoadTutorialEventBuildings();

            // Continues into HandleEventAttackStartLoaded only after the buildings have finished
            // loading.
            BuildingManager.instance.LoadBuildings(buildingCommons, () => HandleEventAttackStartLoaded(attackStart), false);
        }

        /// <summary>
        /// no connection to server here
        /// </summary>
        protected override void SendEndAttackRequest(bool won, System.Action action)
        {
            action();
        }

        public override void DoEndInternal(bool won, AttackResultCause attackResultCause)
        {
            CombatBuildingManager.OnBuildingDamaged -= HandleBuildingDamaged;

            EventTutorialTriggerHandler.Instance.EndAttack();
            EventTutorialPersistence.IncrementAttacksDone();
           
            // Guid.Empty stands in for the attack id; the level comes from the own planet and the
            // damage from ProgressCounter's total.
            var medalLogic = new EventMedalLogic(Conf.Instance.EventTutorialConstant.UnitLayoutId, Guid.Empty, ClientCache.OwnBuildingManager.Planet.Level, ProgressCounter.TotalDamageDone);
            EventMedaltRewardData eventMedaltRewardData = medalLogic.GetRewards();

            // The reward is granted only when the player leaves through move-to-build, after which
            // the game switches to the view state.
            CombatUiManager.OnMoveToBuild += () =>
            {
                //view already removed destroyed buildings, no need to validate
                ClientCache.OwnPlayer.AddRewards(eventMedaltRewardData.Rewards);
                GameStateManager.Instance.SwitchState(GameState.GameState.View, true);
            };

            var destroyedUnits = ProgressCounter.GetDeadUnits();
            CombatUiManager.ShowEventEndUi(won, destroyedUnits, eventMedaltRewardData);
        }

        protected override void OnBeforeLoadingTurnedOff()
        {
            // Destroyed buildings are marked before the damages are loaded and applied.
            EventTutorialPersistence.SetDestroyedBuildingsAsDestroyed();
            EventBuildingDamageStateCommon[] loadDamages = EventTutorialPersistence.LoadDamages();
            CombatBuildingManager.InitializeHealthStates(loadDamages);
        }
    }
}
