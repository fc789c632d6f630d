/*
 * Holds a unit's position, direction and speed. Every change to direction or speed is pushed
 * straight to the view. Position is only stored. Facing is derived from CurrentDirection as one of
 * eight directions.
 */
using System;
using CommonData.TypeEnums;
using Combat.Units;
using Common.MathUtils.FixedPointMath;

public class UnitData : Combat.IPositionData
{
    public UnitData(Combat.Units.IUnitView unitView, UnitModel unitModel)
    {
        _view = unitView;
        UnitModel = unitModel;
    }

    public UnitType UnitType => UnitModel.UnitType;
    public UnitModel UnitModel { get; private set; }
    public FVector CurrentDirection
    {
        get => _currentDirection;
        set
        {
            _currentDirection = value;
            _view.SetCurrentDirection(_currentDirection);
        }
    }

    public float CurrentSpeed
    {
        get => _currentSpeed;
        set
        {
            _currentSpeed = value;
            _view.SetCurrentSpeed(_currentSpeed);
        }
    }
    
    public int CurrentFacing => Combat.FacingSolver.GetFacing8Direction(CurrentDirection);
    
    public Guid UnitId => UnitModel.UnitCommon.Id;
    /// <summary>
    /// Written by the deployment and movement code; setting it does not notify the view.
    /// </summary>
    public FVector Position { get; set; }

    private FVector _currentDirection;
    private float _currentSpeed;
    private readonly Combat.Units.IUnitView _view;
}
