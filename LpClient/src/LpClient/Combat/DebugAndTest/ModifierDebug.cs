/*
 * Stores the modifier, combat building and social attack managers passed to Initialize; Update has
 * an empty body, so the references are only held, and they stay null until Initialize runs.
 */
using Combat;
using UnityEngine;

namespace LpClient.Combat.DebugAndTest
{
    public class ModifierDebug : MonoBehaviour
    {
        private ModifierManager _modifierManager;
        private CombatBuildingManager _combatBuildingManager;
        private SocialAttackManager _socialAttackManager;

        public void Initialize(ModifierManager modifierManager, CombatBuildingManager combatBuildingManager, SocialAttackManager socialAttackManager)
        {
            _modifierManager = modifierManager;
            _combatBuildingManager = combatBuildingManager;
            _socialAttackManager = socialAttackManager;
        }
        
        private void Update()
        {

        }
    }
}
