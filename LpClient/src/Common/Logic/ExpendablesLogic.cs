/*
 * Splits an upgrade cost into the part the player pays from current resources and the part covered
 * by gems. It computes the per-resource shortfall against the player's stock, removes that
 * shortfall from the cost, and converts it to gems through the shared GemConversionLogic instance.
 */
using Common.Logic.GemConversion;
using CommonData;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using SubServerCommon.Data.ProcessData;
using SubServerCommon.Utilities;

namespace Common.Logic
{
    public class ExpendablesLogic
    {
        private static GemConversionLogic _gemConversionLogic = new GemConversionLogic();

        public static Expendables SolveExpendables(ResourceGroupCommon upgradeCost, IPlayerData playerEntity)
        {
            ResourceGroupCommon resourceToCompensate = SolveResourcesToCompensate(upgradeCost, playerEntity);

            // Example: a cost of 500 credits against 300 owned gives a shortfall of 200, so 300
            // credits are paid from stock and 200 credits are converted to gems.
            ResourceGroupCommon cost = upgradeCost - resourceToCompensate;
            int gemCost = _gemConversionLogic.CompensateResources(resourceToCompensate);

            return new Expendables
            {
                ResourceGroupCommon = cost,
                Gems = gemCost
            };
        }

        private static ResourceGroupCommon SolveResourcesToCompensate(ResourceGroupCommon upgradeCost, IPlayerData playerEntity)
        {
            // A negative difference means the player holds enough of that resource. Clamping it to
            // zero keeps it from lowering the gem cost or raising the resource cost.
            ResourceGroupCommon resourceToCompensate = upgradeCost - playerEntity.GetResources();

            resourceToCompensate.Credit = resourceToCompensate.Credit > 0 ? resourceToCompensate.Credit : 0;
            resourceToCompensate.Plastic = resourceToCompensate.Plastic > 0 ? resourceToCompensate.Plastic : 0;
            resourceToCompensate.Alloy = resourceToCompensate.Alloy > 0 ? resourceToCompensate.Alloy : 0;
            resourceToCompensate.Exo = resourceToCompensate.Exo > 0 ? resourceToCompensate.Exo : 0;

            return resourceToCompensate;
        }
    }
}
