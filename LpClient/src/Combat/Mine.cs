/*
 * A hidden mine building with no shooter or shield. MineManager calls StartDetonation when a unit
 * comes within TriggerRange; the mine then shows itself and, once DetonationDelay has passed in
 * its updates, asks the manager to apply Damage over DamageRange and drop it from the list before
 * playing the explosion and destroying its view. Ranges, delay and damage are set only in
 * Initialize.
 */
using CommonData.EntityCommons;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class Mine : CombatBuilding
    {
        private bool _isDetonated;
        private FInt _timeSinceDetonation;
        
        private readonly IMineView _mineView;
        private readonly MineManager _mineManager;
        
        public int Damage { get; private set; }
        public FInt DamageRange { get; private set; }
        public FInt DetonationDelay { get; set; }
        public FInt TriggerRange { get; private set; }

        public Mine(IBuildingView view, BuildingModel buildingModel, Health health, ArmyActionsManager armyActionsManager, MineManager mineManager) : base(view, buildingModel, health, armyActionsManager, null, null)
        {
            _mineView = (IMineView) view;
            _mineManager = mineManager;
        }

        public override void Initialize(InitialBoostCalculator initialBoostCalculator)
        {
            base.Initialize(initialBoostCalculator);

            var constant = BuildingModel.BuildingConstantData;
            BuildingCommon buildingCommon = BuildingModel.BuildingCommon;

            // Level indexes per-level arrays, so each array needs an entry for the mine's level or
            // this throws IndexOutOfRangeException.
            DamageRange = new FInt(constant.DamageRange[(int)buildingCommon.Level]);
            TriggerRange = new FInt(constant.TriggerRange[(int)buildingCommon.Level]);
            DetonationDelay = new FInt(constant.DetonationDelay);

            // Same boost rule as DefenceBuilding: boosts are computed from the base damage and
            // added to it.
            int defenceDamageBoosts = initialBoostCalculator.CalculateAllDefenceDamageBoosts(BuildingModel.Damage);
            int newDamage = BuildingModel.Damage + defenceDamageBoosts;
            Damage = newDamage;
        }

        public override void OnUpdate(FInt deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (!_isDetonated)
            {
                return;
            }

            _timeSinceDetonation += deltaTime;

            if (_timeSinceDetonation >= DetonationDelay)
            {
                DetonateMine();
            }
        }

        public void StartDetonation()
        {
            // Repeated triggers are ignored, so the delay counts from the first one.
            if (!_isDetonated)
            {
                _mineView.ShowMine();
                _isDetonated = true;
            }
        }

        private void DetonateMine()
        {
            // The manager removes the mine from its list here, which also ends the updates the
            // manager forwards to it.
            _mineManager.HandleMineExplosion(this);

            _mineView.InstantiateExplosion();
            _mineView.DestroyMine();
        }

        public void ShowMineWithBlink()
        {
            _mineView.DoBattleRadarBlink();
        }
    }
}
