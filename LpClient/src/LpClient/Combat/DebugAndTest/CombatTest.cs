/*
 * Test fixture that builds a fixed battle setup and hands it out through OnBattleDataLoaded.
 * StartLoading creates an OverSeer lair and wall plus one AlloySpitter unit, wraps them with a new
 * attack id and raises the event. The static initializers fill ClientCache with new players and,
 * in InitializeForTest, an empty building list and a dungeon-star galaxy object, so combat code
 * reading those cache entries finds them set.
 */
using System;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.GameSystems;
using UnityEngine;

namespace LpClient.Combat.DebugAndTest
{
    public class CombatTest : MonoBehaviour
    {
        public delegate void BattleLoadEvent(PlayerAttackStartCommon AttackStartCommon);

        /// <summary>
        /// The empty default handler lets StartLoading raise the event with no subscribers.
        /// </summary>
        public event BattleLoadEvent OnBattleDataLoaded = AttackStartCommon => { };

        public GameObject TestObject;

        public global::Combat.CombatBuildingManager CombatBuildingManager;

        public Units.Army.ArmySpawnerComponent ArmySpawnerComponent;

        public static CombatTest Instance;

        private void Awake()
        {
            Instance = this;
            // Events.InitializeInstance runs in Awake, ahead of the Start calls of objects in the
            // scene.
            Events.InitializeInstance();
        }

        public void StartLoading()
        {
            var buildings = CreateBuildings();
            var units = CreateUnits();

            // BoonLevel and PlanetLevel are not set, so they keep their type defaults.
            var playerAttackStart = new PlayerAttackStartCommon
            {
                AttackId = Guid.NewGuid(),
                BuildingCommons = buildings,
                Units = units,
            };

            OnBattleDataLoaded(playerAttackStart);
        }

        public static void InitializeForTest()
        {
            ClientCache.OwnPlayer = new PlayerCommon
            {
                Id = Guid.NewGuid()
            };
            ClientCache.CurrentSelectedPlayer = new PlayerCommon();
            ClientCache.OwnBuildings = new System.Collections.Generic.List<BuildingCommon>();
            ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
            {
                Type = (byte)GalaxyObjectType.DungeonStar
            };

            // Both cache fields refer to the same object, so changing its contents through one
            // shows through the other.
            ClientCache.AttackCache.GalaxyObject = ClientCache.CurrentSelectedNewGalaxyObjectCommon;
        }

        public void InitializeForAllianceAttackTest()
        {
            ClientCache.OwnPlayer = new PlayerCommon();
            // Unlike InitializeForTest, this leaves the own player's Id, the building list and the
            // galaxy object untouched.
            ClientCache.CurrentSelectedPlayer = new PlayerCommon()
            {
                CurrentBoonLevel = 0
            };
        }

        private BuildingCommon[] CreateBuildings()
        {
            var commonOverSeerLair = new BuildingCommon()
            {
                Id = Guid.NewGuid(),
                Level = 1,
                PositionX = 0,
                PositionY = 0,
                Type = (byte)BuildingType.OverSeerLair
            };

            // The wall sits five units along Y from the lair at the origin, both at level 1.
            var commonOverSeerWall = new BuildingCommon()
            {
                Id = Guid.NewGuid(),
                Level = 1,
                PositionX = 0,
                PositionY = 5,
                Type = (byte)BuildingType.OverSeerWall1U1
            };

            return new[]
            {
                commonOverSeerLair,
                commonOverSeerWall
            };
        }

        private UnitCommon[] CreateUnits()
        {
            var dropshipId = Guid.NewGuid();
            var unitCommonOL = new UnitCommon()
            {
                DropshipId = dropshipId,
                Type = (byte)UnitType.AlloySpitter,
                Level = 1
            };

            return new[]
            {
                unitCommonOL
            };
        }
    }
}
