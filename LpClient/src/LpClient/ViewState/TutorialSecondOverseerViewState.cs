/*
 * Sets up the tutorial's second overseer attack as a local AI battle against a bot on the galaxy
 * map. Initialize first overwrites the own credit and plastic with fixed tutorial amounts. It then
 * loads the bot layout of the selected galaxy object, makes a player for it, and fires a campaign
 * scout event when the target is a beacon. StartAttack first checks the units and pays the cost,
 * then takes the units trained in the first portal. It stores an AI attack setup keyed to the
 * campaign step's overseer layout, fires the attack start event with the level difference and
 * switches to the Attack state.
 */
using System;
using System.Linq;
using Common;
using LpClient.BuildingSystem;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GalaxyMap.Objects;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameState;
using LpClient.Player;
using UnityEngine;
using Common.Constants;
using Common.Enum;
using LpClient.Localization;
using CommonData.TypeEnums;
using CommonData.EntityCommons;
using LpClient.Metrics;
using LpClient.GameEvents.InheritedGameEvents;
using Common.NetworkCodes;
using Common.Logic;
using Combat;
using LpClient.Network.PhotonEngine;
using Common.ClientRequests.Player;
using Common.Tutorial;
using LpClient.Tutorial;
using LpClient.GameSystems.Campaign;
using GalaxyNpcType = Common.Enum.BotsObjectType;

namespace LpClient.ViewState
{
    public class TutorialSecondOverseerViewState : ViewStateBase
    {
        public TutorialSecondOverseerViewState(
            OwnBuildingManager ownBuildingManager, 
            OwnPlayerManager ownPlayerManager, 
            ViewSquadButtonManager viewSquadButtonManager, 
            UnitTrainedManager unitTrainedManager, 
            AsteroidRingGenerator asteroidRingGenerator)
            : base(ownBuildingManager, ownPlayerManager, viewSquadButtonManager, unitTrainedManager, asteroidRingGenerator)
        {
        }

        public override void Initialize()
        {
            // The own credit and plastic are replaced rather than added to, so any earlier balance
            // of those two is lost.
            AdjustPlayerResource();

            ShowSquadButtons();

            var galaxyObject = ClientCache.AttackCache.GalaxyObject;

            Buildings = BuildingSystem.LayoutLoaderWrapper.LoadBotsBuildingsFromCurrentSelectedGalaxyObject();
            
            Player = new PlayerCommon
            {
                Id = Guid.NewGuid(),
                Name = galaxyObject.GetName(),
                TotalXP = Conf.Instance.PlayerConstant.LevelThreshold[galaxyObject.Level]
            };

            var galaxyObjectType = galaxyObject.SubType;
            // The subtype is read as a bot type, and only a Beacon fires the campaign scout event.
            var isBeaconOverseer = (GalaxyNpcType)galaxyObjectType == GalaxyNpcType.Beacon;

            if (isBeaconOverseer)
            {
                Events.Fire(new CampaignScoutTargetEvent());
            }
        }

        void AdjustPlayerResource()
        {
            var playerResoureConstant = TutorialResourceLogic.GetPlayerResourceBeforeSecondOverseerAttack();
            
            ClientCache.OwnPlayer.Credit = playerResoureConstant.Credit;
            ClientCache.OwnPlayer.Plastic = playerResoureConstant.Plastic;
        }

        public override void FinalizeInitialization(Action onDone)
        {
            // Uses the planet ring radius, whereas the first tutorial overseer uses its own
            // tutorial radius.
            AsteroidRingGenerator.OverrideAsteroidRadius(Conf.Instance.PlanetConstant.AsteroidRingRadius);
            base.FinalizeInitialization(onDone);
        }

        public override void StartAttack(Action onAttackStartDecided)
        {
            if (CheckUnits())
            {
                OwnPlayerManager.CheckAndReduceResources(AttackCost, (resources, gems) =>
                {
                    onAttackStartDecided();

                    GameStateManager.Instance.DeactivateCurrentState(GameState.GameState.Attack);

                    var portals = ClientCache.OwnBuildingManager.GetPortals();
                    // Only the first portal is used. If there is none, the exception is thrown
                    // inside the resource callback, after onAttackStartDecided has run and the
                    // current state has been deactivated.
                    var myPortal = portals.FirstOrDefault();
                    UnitCommon[] units;
                    if (myPortal != null)
                    {
                        units = UnitTrainedManager.Instance.GetTrainedUnits(myPortal.Id).ToArray();
                    }
                    else
                    {
                        throw new InvalidOperationException("Can't find the tutorial portal");
                    }

                    // The layout id comes from the current campaign step, not from the galaxy
                    // object that was viewed.
                    var overseerId = CampaignCache.CurrentCampaignStepConstant.OverseerTarget.Layout.Id;
                    ClientCache.AiAttackStartCommon = new AiAttackStartCommon
                    {
                        LayoutId = overseerId,
                        AttackId = Guid.NewGuid(),
                        DefenceBoostLevels = new int[0],
                        TroopHealthBoostLevels = new int[0],
                        Units = units,
                    };
                    
                    ClientCache.CombatGameMode = GameMode.TutorialSecondOverseer;
                    var attackId = ClientCache.AiAttackStartCommon.AttackId;
                    const AttackType attackType = AttackType.Ai;
                    var attackStartEvent = new AttackStartEvent(attackType, attackId);
                    var userLevel = ClientCache.OwnPlayer.Level;
                    var targetLevel = ClientCache.AttackCache.GalaxyObject.Level;
                    // Same gap as in the player attack: a level 5 target and an own level of 4
                    // give 1.
                    var levelDifference = targetLevel - userLevel;
                    attackStartEvent.LevelDifference = levelDifference;
                    Events.Fire(attackStartEvent);
                    GameStateManager.Instance.SwitchState(GameState.GameState.Attack, false);
                });
            }
        }
    }
}
