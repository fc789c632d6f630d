/*
 * Helpers for station upgrade contributions: how much of one material a single contribution is
 * worth, and which material a cost group stands for.
 */
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using UnityEngine;

public static class StationUpgradeLogic
{
    public static int SolveContributionAmount(CurrencyType currencyType, int stationLevel, 
        AllianceStationType stationType, int planetLevel)
    {
        var planetConstant = Conf.Instance.PlanetConstant;
        // Planet capacity is indexed by planet level and copied before use, so the configured
        // constant is not changed.
        var planetCapacity = planetConstant.ResourceCapacity[planetLevel];

        var maxContribution = planetCapacity.GetCopy();

        var stationConstant = Conf.Instance.GetStationConstant(stationType);
        var upgradeCost = stationConstant.UpgradeCost[stationLevel];
        var stationMultiplier = stationConstant.UpgradeContributionMultiplier[stationLevel];

        switch (currencyType)
        {
        	case CurrencyType.Plastic:
        		// A contribution is one fifth of the planet's capacity for the material, scaled by
        		// the station level's multiplier and capped at the upgrade cost. For example,
        		// capacity 10000, multiplier 1.5 and cost 2000 give 3000, which is capped to 2000;
        		// Credit throws.
        		var plasticContributeTotal = System.Convert.ToInt32(maxContribution.Plastic / 5.0f * stationMultiplier);
        		return Mathf.Min(plasticContributeTotal, upgradeCost.Plastic);
        	case CurrencyType.Alloy:
        		var alloyContributeTotal = System.Convert.ToInt32(maxContribution.Alloy / 5.0f * stationMultiplier);
                return Mathf.Min(alloyContributeTotal, upgradeCost.Alloy);
            case CurrencyType.Exo:
        		var exoContributeTotal = System.Convert.ToInt32(maxContribution.Exo / 5.0f * stationMultiplier);
                return Mathf.Min(exoContributeTotal, upgradeCost.Exo);
        }

        throw new System.Exception("This type not supported: " + currencyType);
    }

    public static CurrencyType SolveCurrencyType(ResourceGroupCommon resourceGroupCommon)
    {
        // Checks Plastic, then Alloy, then Exo, and returns the first positive one. Credit is
        // never chosen, and a group with no positive amount throws.
        if (resourceGroupCommon.Plastic > 0)
        {
            return CurrencyType.Plastic;
        }

        if (resourceGroupCommon.Alloy > 0)
        {
            return CurrencyType.Alloy;
        }

        if (resourceGroupCommon.Exo > 0)
        {
            return CurrencyType.Exo;
        }

        throw new System.Exception("Could not solve currencyType from " + resourceGroupCommon);
    }
}
