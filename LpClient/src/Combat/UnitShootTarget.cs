/*
 * Shoot target for a building that takes its position from a BuildingPosition built from the
 * model's centre. It keeps the building and its model so unit projectiles can shorten their aim by
 * the building's inner size.
 */
namespace Combat
{
    public class UnitShootTarget : ShootTarget
    {
        public BuildingModel BuildingModel { get; private set; }

        public CombatBuilding Building { get; private set; }

        public UnitShootTarget(CombatBuilding building, Health health, BuildingModel buildingModel)
            : base(new BuildingPosition(buildingModel.CenterPosition), health)
        {
            BuildingModel = buildingModel;
            Building = building;
        }
    }
}
