/*
 * Adds loot display handling to player attacks. After the base combat UI is shown, the loot info
 * appears; player resources are hidden when the deploy timer finishes, and the loot info is hidden
 * when a squad is deployed. Each call to DisplayUi adds another pair of these handlers.
 */
using Combat;
using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.Metrics;
using LpClient.Utility.Generic;

namespace LpClient.Combat.GameModes
{
    public abstract class NormalAttackBase : PlayerAttackBase
    {
        protected NormalAttackBase()
        {
        }

        public override void DisplayUi()
        {
            base.DisplayUi();
            CombatUiManager.ShowLootInfo();

            CombatTimerManager.DeployTimer.OnTimerFinished += () =>
            {
                CombatUiManager.HidePlayerResources();
            };

            ArmySpawner.OnSquadDeployed += (types, tran) =>
            {
                CombatUiManager.HideLootInfo();
            };
        }
    }
}
