/*
 * Builds one SquadManager per squad. Create makes a new SquadData and gives that same instance to
 * both a new SquadControl and the SquadManager, so the two share squad state. The ArmyData and
 * CombatBuildingManager come from the constructor. The deployment handler is stored separately,
 * and Create passes on whatever handler is set when it is called, which is null until
 * SetArmyDeploymentHandler has run.
 */
using Combat;
using UnityEngine;
using Combat.Army;
using Random = UnityEngine.Random;

namespace Assets.UnityPackages.Common.Attack.Initialization 
{
    public class SquadFactory
    {
        #region Methods

        private readonly ArmyData _armyData;
        private readonly CombatBuildingManager _combatBuildingManager;

        public SquadFactory( ArmyData armyData, CombatBuildingManager combatBuildingManager )
        {
            _armyData = armyData;
            _combatBuildingManager = combatBuildingManager;
        }

        #endregion

        #region Fields

        private IArmySpawner _armyDeploymentHandler;

        #endregion

        #region Methods

        /// <summary>
        /// CompositionRoot calls this near the end of its constructor, once the game mode has
        /// chosen which handler to use.
        /// </summary>
        public void SetArmyDeploymentHandler( IArmySpawner armyDeploymentHandler )
        {
            _armyDeploymentHandler = armyDeploymentHandler;
        }

        public SquadManager Create( ISquadView squadView, InitialBoostCalculator initialBoostCalculator, System.Guid squadId )
        {
            SquadData squadData = new SquadData();
            
            SquadControl squadControl = new SquadControl( squadView, squadData, _combatBuildingManager, _armyData );

            SquadManager squadManager = new SquadManager( squadView, _armyDeploymentHandler, initialBoostCalculator,
                    squadId, squadData, squadControl );

            return squadManager;
        }

        #endregion
    }
}
