/*
 * Derives the player's expected resource totals at two tutorial points from Conf constants, using
 * ResourceGroupConstant addition and subtraction. Both start from the tutorial's initial resources
 * and subtract the total spent on post-tutorial-only buildings, a dock upgrade, initial-layout
 * troop training and one attack. The pre-attack total adds the attack cost back, while the end
 * total adds the overseer chest reward instead.
 */
using System.Linq;
using Common.Constants;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;

public static class TutorialResourceLogic
{
    public static ResourceGroupConstant GetPlayerResourceBeforeSecondOverseerAttack()
    {
        // Adding the attack back cancels it from the costs, so this equals initial minus buildings
        // and troops: the attack counts as not yet paid.
        return GetInitialResourceInTutorial() - GetResourceCostInTutorial() + GetAttackCostInTutorial();
    }

    public static ResourceGroupConstant GetPlayerResourceAfterTutorial()
    {
        return GetInitialResourceInTutorial() - GetResourceCostInTutorial() + GetOverseerChestRewardInTutorial();
    }

    private static ResourceGroupConstant GetResourceCostInTutorial()
    {
        return GetBuildingsCostInTutorial() + GetTroopTrainingCostInTutorial() + GetAttackCostInTutorial();
    }

    private static ResourceGroupConstant GetOverseerChestRewardInTutorial()
    {
        ResourceGroupConstant rewardResource = new ResourceGroupConstant();
        foreach (var reward in Conf.Instance.TutorialConstant.OverseerChestReward)
        {
            // Reward types other than the four resources match no case and are left out of the
            // total.
            switch (reward.RewardType)
            {
                case RewardType.Credit:
                    rewardResource.Credit += reward.Amount;
                    break;
                case RewardType.Plastic:
                    rewardResource.Plastic += reward.Amount;
                    break;
                case RewardType.Alloy:
                    rewardResource.Alloy += reward.Amount;
                    break;
                case RewardType.Exo:
                    rewardResource.Exo += reward.Amount;
                    break;
            }
        }

        return rewardResource;
    }

    private static ResourceGroupConstant GetInitialResourceInTutorial()
    {
        var initialResource = Conf.Instance.TutorialConstant.InitialResource;
        return initialResource;
    }

    private static ResourceGroupConstant GetTroopTrainingCostInTutorial()
    {
        ResourceGroupConstant troopTrainingCost = new ResourceGroupConstant();
        // Each unit in the initial layout adds the BuildCost entry at index 1 for its type, so
        // repeated types are charged once per instance.
        foreach (var unitInstanceConstant in Conf.Instance.InitialLayoutConstant.Units)
        {
            var unitInTutorial = Conf.Instance.GetUnitConstant(unitInstanceConstant.Type);
            var buildCost = unitInTutorial.BuildCost[1];
            troopTrainingCost += buildCost;
        }

        return troopTrainingCost;
    }

    private static ResourceGroupConstant GetAttackCostInTutorial()
    {
        ResourceGroupConstant attackCost = new ResourceGroupConstant();
        // Only credits are charged, taken from the entry at index 2 of AttackCostForPlayerLevel.
        attackCost.Credit += Conf.Instance.CombatConstant.AttackCostForPlayerLevel[2];
        return attackCost;
    }

    private static ResourceGroupConstant GetBuildingsCostInTutorial()
    {
        BuildingType[] postTutorialBuildings = Conf.Instance.InitialLayoutConstant.Buildings
            .Select(buildingLayoutConstant => buildingLayoutConstant.BuildingType).ToArray();
        BuildingType[] initialTutorialBuildings = Conf.Instance.TutorialConstant.InitialBuildings
            .Select(buildingLayoutConstant => buildingLayoutConstant.BuildingType).ToArray();
        // Types in the tutorial's initial buildings are dropped entirely. Every remaining layout
        // entry adds its UpgradeCost[0], so duplicates are charged once per entry.
        BuildingType[] postTutorialOnlyBuildings = postTutorialBuildings
            .Where(postTutorialBuilding => !initialTutorialBuildings.Contains(postTutorialBuilding)).ToArray();
        ResourceGroupConstant buildingCost = new ResourceGroupConstant();

        foreach (var postTutorialOnlyBuilding in postTutorialOnlyBuildings)
        {
            var buildingInTutorial = Conf.Instance.GetBuildingConstant(postTutorialOnlyBuilding);
            var buildCost = buildingInTutorial.UpgradeCost[0];
            buildingCost += buildCost;
        }

        // The dock's UpgradeCost[1] is added whether or not Dock is in the list above.
        var dock = Conf.Instance.GetBuildingConstant(BuildingType.Dock).UpgradeCost[1];
        buildingCost += dock;
        return buildingCost;
    }
}
