/*
 * Prices building upgrades in gems from the building's configured cost and time at its current
 * level. It uses the building conversion variant, so short upgrade times convert to zero gems.
 */
using Common.Constants;
using Common.Logic.GemConversion;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;

namespace Common.Logic
{
    public class GemCalculator
    {
        public static GemCalculator Instance = new GemCalculator();

        private GemConversionLogic _gemConversionLogic = new BuildingGemConversionLogic() ;

        public int GetGemUpgradeUseGem(BuildingCommon common , IPlayerData player )
        {
            BuildingConstant buildingConstant = Conf.Instance.GetBuildingConstant(common.Type);
            // Cost and time tables are indexed by the building's current level, giving the price
            // of upgrading from that level.
            ResourceGroupConstant upgradeCost = buildingConstant.UpgradeCost[common.Level];
            ResourceGroupConstant credit =   new ResourceGroupConstant
            {
                Credit = player.Credit,
                Plastic = player.Plastic,
                Alloy = player.Alloy,
                Exo = player.Exo
            };

            // Only the resources the player lacks are priced. ResourceToGem clamps negative
            // differences to zero, so surplus resources do not offset other shortfalls.
            return _gemConversionLogic.ResourceToGem(upgradeCost - credit);
        }

        public int GetGemInstantUpgrade(BuildingCommon common)
        {
            BuildingConstant buildingConstant = Conf.Instance.GetBuildingConstant(common.Type);
            // An instant upgrade prices the full resource cost plus the full upgrade time,
            // ignoring what the player holds.
            return _gemConversionLogic.ResourceToGem(buildingConstant.UpgradeCost[common.Level]) +
                   _gemConversionLogic.TimeSecondsToGem(buildingConstant.UpgradeTime[common.Level]);
        }

    }
}
