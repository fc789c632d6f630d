/*
 * Contract for deploying an attacking army. Units arrive with a boost calculator and game mode,
 * and squads are chosen per portal id and deployed at a fixed-point world position. The spawner is
 * also told about damaged, retreated and removed units.
 */
using System;
using Common.MathUtils.FixedPointMath;
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using UnityEngine;

namespace Combat
{
    public interface IArmySpawner
    {
        Guid[] PortalIds { get; }

        void StartSimulation();

        bool FirstSquadDeployed { get; }

        void HandleTargetDamaged(Unit unit);

        void HandleRetreatedUnit(Unit unit);

        void RemoveUnit(Unit unit);

        void AddUnits(UnitCommon[] units, InitialBoostCalculator initialBoostCalculator, GameMode gameMode);

        bool TryDeploySquad(FVector worldPosition);

        void ChooseSquadToSpawn(Guid portalId, bool isEnabled);
    }
}
