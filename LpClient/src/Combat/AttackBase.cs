/*
 * Starts each kind of attack (player, AI, alliance and event). It gathers the attack's buildings,
 * units, boost calculator and inner deployment radius, passes them to the shared setup in
 * GameModeBase, and then starts the simulation. Alliance and event attacks also subscribe to the
 * social attack manager's outcome, restore saved building health and begin sending updates to the
 * server. StartSimulation chains the deploy timer into the attack timer, whose end is reported as
 * a time-over loss.
 */
using System;
using CommonData.EntityCommons;
using Common.Constants;
using Common.Constants.Event;
using Common.MathUtils;
using Common.Logic;
using System.Linq;
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;

namespace Combat
{
    public abstract class AttackBase : GameModeBase
    {
        protected AttackBase() { }

        /// <summary>
        /// Player attacks hand the start data to the VCR first, and their boost uses the boon
        /// level. The fast-forward manager is initialized before the common setup so that its
        /// building-added handler is in place when that setup adds the buildings.
        /// </summary>
        protected void HandlePlayerAttackStartLoaded(PlayerAttackStartCommon playerAttackStart)
        {
            InitialBoostCalculator boostCalculator = new InitialBoostCalculator(playerAttackStart, playerAttackStart.BoonLevel);
            CompositionRoot.Vcr.AfterLoad(playerAttackStart);

            FInt deploymentMinDistance = SolveMinDistance();

            CompositionRoot.FastForwardManager.Initialize();
            DoCommonAttackStartOperations(playerAttackStart.BuildingCommons, playerAttackStart.Units, playerAttackStart.AttackId, boostCalculator, playerAttackStart.PlanetLevel, deploymentMinDistance);

            StartSimulation();
        }

        /// <summary>
        /// AI attacks load the bot layout by id and also pass that layout's locked modifiers to the
        /// modifier manager. Unlike player attacks, nothing is handed to the VCR here.
        /// </summary>
        protected void HandleAiAttackStartLoaded(AiAttackStartCommon attackStart)
        {
            InitialBoostCalculator boostCalculator = new InitialBoostCalculator(attackStart);

            BuildingCommon[] buildings = LayoutLoader.LoadBotsBuildings(attackStart.LayoutId);
            FInt deploymentMinDistance = SolveMinDistance();
            CompositionRoot.FastForwardManager.Initialize();
            CombatModifierType[] lockedModifiers = LayoutLoader.GetLockedModifiers(attackStart.LayoutId);
            DoCommonAttackStartOperations(buildings, attackStart.Units, attackStart.AttackId, boostCalculator, attackStart.PlanetLevel, deploymentMinDistance, lockedModifiers);

            StartSimulation();
        }

        /// <summary>
        /// Inner deployment radius for player and AI attacks: the planet asteroid ring radius plus
        /// the configured gap to the circle. For example, a ring of 500 plus a gap of 50 gives 550.
        /// </summary>
        private FInt SolveMinDistance()
        {
            FInt distanceFromAsteroid =
                new FInt(Conf.Instance.CombatConstant.DistanceFromAsteroidToDeploymentCircle);

            FInt asteroidRingInner = new FInt(Conf.Instance.PlanetConstant.AsteroidRingRadius);
            FInt deploymentMinDistance = asteroidRingInner + distanceFromAsteroid;
            return deploymentMinDistance;
        }

        protected void HandleAllianceAttackStartLoaded(AllianceAttackStartCommon allianceAttackStart)
        {
            CombatLog.Info("Handling alliance attack start loaded");
            CompositionRoot.Vcr.AfterLoad(allianceAttackStart);

            SubscribeToAttackDone();

            FInt minDistance;
            // A relic uses the relic build radius. Otherwise the station constant whose type
            // matches the target subtype is taken and its radius is indexed by target level; First
            // throws if no type matches.
            if (allianceAttackStart.IsRelic)
            {
                minDistance = new FInt(Conf.Instance.RelicConstant.BuildRadius);
            }
            else
            {
                AllianceStationConstant stationConstant = Conf.Instance.AllianceStations.First(s => (byte)s.Type == allianceAttackStart.TargetSubType);
                minDistance = new FInt(stationConstant.Radius[allianceAttackStart.TargetLevel]);
            }
            InitialBoostCalculator boostCalculator = new InitialBoostCalculator(allianceAttackStart, 0, allianceAttackStart.AlienRelicBoost);

            CombatLog.Info("Doing common attackStart operations");
            DoCommonAttackStartOperations(allianceAttackStart.StationBuildings, allianceAttackStart.Units, allianceAttackStart.AttackId,
                boostCalculator, allianceAttackStart.PlanetLevel, minDistance);

            // Health states are applied only after the common setup has added the buildings, and
            // server updates start before the simulation does.
            CombatLog.Info("Initializing health states");
            CombatBuildingManager.InitializeHealthStates(allianceAttackStart.HealthStates);

            CombatLog.Info("Starting updates to server");
            SocialAttackManager.StartUpdatingToServer();
            StartSimulation();
        }

        protected void HandleEventAttackStartLoaded(EventAttackStartCommon attackStart)
        {
            SubscribeToAttackDone();

            // Buildings and units come from the event layout for the subtype and content id, and
            // the inner radius comes from the event layout constant. First throws if the subtype
            // has no content with that id. The default boost calculator is used.
            BuildingCommon[] buildings = LayoutLoader.LoadEventBuildings(attackStart.EventSubType, attackStart.ContentId);
            InitialBoostCalculator boostCalculator = new InitialBoostCalculator();
            UnitCommon[] units = LayoutLoader.LoadEventUnits(attackStart.EventSubType, attackStart.ContentId);

            EventSubTypeConstant eventSubTypeConstant = Conf.Instance.GetEventSubTypeConstant(attackStart.EventSubType);
            EventContentConstant eventContentConstant =
                eventSubTypeConstant.EventContents.First(e => e.ContentId == attackStart.ContentId);

            EventLayoutConstant eventLayoutConstant =
                Conf.Instance.GetEventLayoutConstant(eventContentConstant.BuildingLayoutId);            

            FInt minDistance = new FInt(eventLayoutConstant.Radius);

            CombatLog.Info(attackStart.InstanceId + ", main building: " + MainBuildingResolver.GetMainBuilding(buildings).Id);

            DoCommonAttackStartOperations(buildings, units, attackStart.AttackId, boostCalculator, attackStart.PlanetLevel, minDistance);
            CombatBuildingManager.InitializeHealthStates(attackStart.DamageStates);
            SocialAttackManager.StartUpdatingToServer();
            
            StartSimulation();
        }

        /// <summary>
        /// The handler ignores results once IsFinished is set. A win forces the main building's
        /// death. A loss repeats DoEnd's teardown, but stops the simulation with
        /// HandleSocialAttackInterupptedLost as the callback instead of sending the end request.
        /// </summary>
        private void SubscribeToAttackDone()
        {
            CombatLog.Info("Subscribing to attack done");
            SocialAttackManager.OnAttackDone += (won) =>
            {
                if (!IsFinished)
                {
                    CombatLog.Debug("SocialAttack OnAttackDone");
                    if (won)
                    {
                        CombatBuildingManager.ForceKillMain();
                    }
                    else
                    {
                        CompositionRoot.ProjectileManager.DestroyProjectiles();
                        SubscribeToEvents(false);
                        StopGameActions();
                        UpdatePump.StopSimulation(HandleSocialAttackInterupptedLost);
                    }
                }
            };
        }

        /// <summary>
        /// Called after the simulation stops following a social attack loss; the base version does
        /// nothing.
        /// </summary>
        protected virtual void HandleSocialAttackInterupptedLost()
        {
        }

        /// <summary>
        /// The attack timer starts only when the deploy timer finishes, and the attack timer's end
        /// is handled as a time-over loss.
        /// </summary>
        protected void StartSimulation()
        {
            UpdatePump.StartSimulation();

            CombatTimerManager.DeployTimer.StartTimer();

            CombatTimerManager.DeployTimer.OnTimerFinished += () =>
            {
                CombatTimerManager.AttackTimer.StartTimer();
                CombatTimerManager.AttackTimer.OnTimerFinished += HandleTimeOver;
            };
        }
    }
}
