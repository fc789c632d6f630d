/*
 * Releases a squad's units onto the field in groups of DeploymentGroupSize. The constructor places
 * every unit at the squad position and starts the first group. OnUpdate ticks every unit and
 * starts another group each time UnitDeployGroupDelay has passed. Completion events are counted,
 * and when they match the remaining units, the squad is marked deployed and OnSquadDeployed fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat;
using Common.MathUtils.FixedPointMath;

public class SquadDeploy
{
    public event Action OnSquadDeployed = () => { return; };

    private readonly List<UnitDeploy> _unitDeploys;
    private readonly SquadData _squadData;
    private int _unitsDone = 0;
    private FInt _timeFromLastGroup;
    private int _groupsDeployed;
    private bool _allDeployed;

    public SquadDeploy(SquadData squadData)
    {
        _squadData = squadData;
        _unitDeploys = _squadData.Units.Select(u => u.UnitDeploy).ToList();
        foreach (var unitDeploy in _unitDeploys)
        {
            unitDeploy.SetStartingPosition(_squadData.Position);
        }
        DeployGroup();
    }

    /// <summary>
    /// Dropping the dead unit lowers the count HandleUnitDeployed compares against, as well as the
    /// group count used for spacing.
    /// </summary>
    public void HandleUnitDeath(Guid unitId)
    {
        Unit deadUnit = _squadData.Units.FirstOrDefault(u => u.UnitModel.UnitCommon.Id == unitId);
        if (deadUnit != null)
        {
            _unitDeploys.Remove(deadUnit.UnitDeploy);
        }
    }

    public void StopDeployment()
    {
        foreach (UnitDeploy unitDeploy in _unitDeploys)
        {
            unitDeploy.StopDeployment();
        }
        _squadData.IsDeployed = true;
    }

    /// <summary>
    /// Places a unit along the line from the squad position toward the origin, farther out for
    /// earlier groups. With 10 units and group size 5, group 0 gets two offsets beyond
    /// UnitDeployMinDistance and group 1 gets one. Within a group, units 0 to 4 shift sideways by
    /// 0, +1, -1, +2, -2 offsets along the perpendicular (-y, x); any later index stays centred.
    /// </summary>
    FVector SolveTargetPosition(int unitNumberInGroup, int currentDeploymentGroup)
    {
        FVector directionVector = (_squadData.Position * -1).normalized;
        int groupsLeft = _unitDeploys.Count / CombatSettings.DeploymentGroupSize - currentDeploymentGroup;
        //Add range to solve target position n-th group
        FInt distanceMultiplier = CombatSettings.UnitDeployMinDistance +
                                  (groupsLeft * CombatSettings.UnitDeployUnitOffset);
        directionVector *= distanceMultiplier;

        FInt offsetMultiplier = 0;
        if (unitNumberInGroup == 1)
        {
            offsetMultiplier = 1;
        }
        if (unitNumberInGroup == 2)
        {
            offsetMultiplier = -1;
        }
        if (unitNumberInGroup == 3)
        {
            offsetMultiplier = 2;
        }
        if (unitNumberInGroup == 4)
        {
            offsetMultiplier = -2;
        }

        FVector offset = new FVector(directionVector.y * -1, directionVector.x).normalized *
                         CombatSettings.UnitDeployUnitOffset * offsetMultiplier;

        directionVector += offset;

        return _squadData.Position + directionVector;
    }

    public void OnUpdate(FInt deltaTime)
    {
        if (!_allDeployed)
        {
            _timeFromLastGroup += deltaTime;
            // The timer resets to zero instead of subtracting the delay, so time beyond the delay
            // is dropped.
            if (_timeFromLastGroup >= CombatSettings.UnitDeployGroupDelay)
            {
                DeployGroup();
                _timeFromLastGroup = 0;
            }   
        }
        for (int i = 0; i < _unitDeploys.Count; i++)
        {
            _unitDeploys[i].OnUpdate(deltaTime);
        }
    }

    private void DeployGroup()
    {
        int unitsToSetInGroup = CombatSettings.DeploymentGroupSize;
        int setUnitsInGroup = 0;
        // Takes units whose Deployed flag is still false, in list order, up to the group size.
        foreach (var unitDeploy in _unitDeploys)
        {
            if (!unitDeploy.Deployed)
            {
                FVector targetPosition = SolveTargetPosition(setUnitsInGroup, _groupsDeployed);
                unitDeploy.Initialize(_squadData.Position, targetPosition);
                unitDeploy.OnUnitDeployed += HandleUnitDeployed;
                setUnitsInGroup++;
                if (setUnitsInGroup == unitsToSetInGroup)
                {
                    break;
                }
            }
        }
        _allDeployed = _unitDeploys.All(u => u.Deployed);
        _groupsDeployed++;
    }

    /// <summary>
    /// Deployment finishes when completions equal the number of units still tracked.
    /// </summary>
    private void HandleUnitDeployed()
    {
        _unitsDone++;
        if (_unitsDone == _unitDeploys.Count)
        {
            StopDeployment();
            OnSquadDeployed();
        }
    }
}
