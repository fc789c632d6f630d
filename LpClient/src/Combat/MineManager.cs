/*
 * Holds the live mines and forwards updates to them. It starts detonation of every mine whose
 * trigger range contains a given unit position, and when a mine explodes applies its area damage
 * through ArmyActionsManager and removes it from the list. ShowMines makes each remaining mine
 * blink.
 */
using System.Collections.Generic;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class MineManager
    {
        private readonly List<Mine> _mines = new List<Mine>();
        private readonly ArmyActionsManager _armyActionsManager;
        
        private IAttackBuildingManagerView _view;
        
        public MineManager(IAttackBuildingManagerView view, ArmyActionsManager armyActionsManager)
        {
            _view = view;
            _armyActionsManager = armyActionsManager;
        }

        public void OnUpdate(FInt deltaTime)
        {
            // An index loop lets HandleMineExplosion remove a mine mid-loop without an exception;
            // the mine after it then shifts into slot i and misses this tick's update.
            for (int i = 0; i < _mines.Count; i++)
            {
                _mines[i].OnUpdate(deltaTime);
            }
        }

        public void Add(Mine mine)
        {
            _mines.Add(mine);
        }

        public void CheckForMines(FVector unitPosition)
        {
            foreach (var mine in _mines)
            {
                FInt triggerRange = mine.TriggerRange;
                // Strictly less than: a unit exactly at TriggerRange does not trigger the mine.
                if (FVector.Distance(mine.BuildingModel.CenterPosition, unitPosition) < triggerRange)
                {
                    mine.StartDetonation();
                }
            }
        }

        public void HandleMineExplosion(Mine mine)
        {
            _armyActionsManager.DoAreaDamage(mine.BuildingModel.CenterPosition, mine.DamageRange, mine.Damage);
            // Removal by reference; later trigger checks and updates no longer see this mine.
            _mines.Remove(mine);
        }

        public void ShowMines()
        {
            foreach (var mine in _mines)
            {
                mine.ShowMineWithBlink();
            }
        }
    }
}
