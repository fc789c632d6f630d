/*
 * Tracks resource contributions toward upgrading one alliance station, wrapping the station data
 * and reading costs from Conf through Constant on each access. Contributions are raw Plastic,
 * Alloy and Exo totals. GetConversionCount simulates turning surplus plastic into alloy and
 * surplus alloy into exo. GetResourcesConvertedToBarValues applies those counts, and IsFull,
 * CheckIfConverts and IsUpgradeDone compare the result with the level's upgrade cost.
 * IncreaseContributed changes the wrapped station, while GetCopy gives a separate instance for
 * trying a contribution.
 */
using System;
using Common.ExtensionMethods;
using Common.Logic.GemConversion;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;

namespace Common.Logic
{
	public class StationContributionLogic
	{
		private readonly IAllianceStationData _station;
		GemConversionLogic _gemConversionLogic = new GemConversionLogic ();

		public StationContributionLogic(IAllianceStationData station)
		{
			_station = station;
			_gemConversionLogic = new GemConversionLogic ();
		}

		private Constants.AllianceStationConstant Constant
		{
			// Recomputed on every access, so a change to the station's Level or SubType takes
			// effect at once. Cost reads the same level.
			get { return Constants.Conf.Instance.GetStationConstant((AllianceStationType)(byte)_station.SubType); }
		}

		private Constants.ResourceGroupConstant Cost
		{
			get { return Constant.UpgradeCost[_station.Level]; }
		}

		private Constants.StationContributionConstant ContributionConstant
        {
			get { return Constant.Contributions; }
		}

        public ResourceGroupCommon GetSingleContributionCost(CurrencyType type)
        {
            var resourceGroupCommon = new ResourceGroupCommon();

            // Only the requested currency is filled from the level's single-donation cost; Credit
            // or any other type throws.
            switch (type)
            {
            	case CurrencyType.Plastic:
            		resourceGroupCommon.Plastic = ContributionConstant.SingleDonationCosts[_station.Level].Plastic;
            		break;
                case CurrencyType.Alloy:
                    resourceGroupCommon.Alloy = ContributionConstant.SingleDonationCosts[_station.Level].Alloy;
                    break;
                case CurrencyType.Exo:
                    resourceGroupCommon.Exo = ContributionConstant.SingleDonationCosts[_station.Level].Exo;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(type.ToString(), type, null);
            }
            return resourceGroupCommon;
        }

        public bool IsUpgradeDone
		{
			get
			{
				// The upgrade counts as done when AnyNegativeIfReduced, given the bar values and
				// the upgrade cost, returns false.
				var hasMissing = GetResourcesConvertedToBarValues().AnyNegativeIfReduced(Cost.ToResourceGroupCommon());
				return !hasMissing;
			}
		}

        public ResourceGroupCommon GetResourcesConvertedToBarValues()
		{
            var resourceGroup = new ResourceGroupCommon();

			// Each conversion uses up one full upgrade cost of the source resource. For example,
			// with plastic cost 100, alloy cost 50 and a 40% plastic-to-alloy rate, 250 plastic
			// and nothing else gives two conversions, leaving bars of 50 plastic and 40 alloy.
			var plasticUsedForAlloyConversion = GetConversionCount(CurrencyType.Plastic) * Cost.Plastic;
			var alloyUsedForExoConversion = GetConversionCount(CurrencyType.Alloy) * Cost.Alloy;

            resourceGroup.Plastic = _station.PlasticContributed - plasticUsedForAlloyConversion;
			resourceGroup.Alloy = _station.AlloyContributed - alloyUsedForExoConversion + GetPlasticToAlloy ();
			resourceGroup.Exo = _station.ExoContributed + GetAlloyToExo ();

            return resourceGroup;
        }

		private int GetPlasticToAlloy() {
			var count = GetConversionCount (CurrencyType.Plastic);

			return GetPlasticToAlloy (count);
		}

		private int GetAlloyToExo() {
			var count = GetConversionCount (CurrencyType.Alloy);

			return GetAlloyToExo (count);
		}

		public int GetPlasticToAlloy(int conversionCount) {
			// The yield of one conversion is a percent of the target's upgrade cost, rounded
			// before it is multiplied by the count. For example, 45% of 50 yields 22 per
			// conversion.
			return Convert.ToInt32 (ContributionConstant.PlasticToAlloyConversionPercentages [_station.Level]/100.0f * Cost.Alloy) * conversionCount;
		}

		public int GetAlloyToExo(int conversionCount) {
			return Convert.ToInt32 (ContributionConstant.AlloyToExoConversionPercentages [_station.Level]/100.0f * Cost.Exo) * conversionCount;
		}

		public int GetResourceConvertedToBarValue(CurrencyType type) {
			return GetResourcesConvertedToBarValues ().GetResource (type);
		}

		public void IncreaseContributed(CurrencyType type, int amount)
		{
			// Types other than the three materials are ignored.
			switch (type)
			{
				case CurrencyType.Plastic:
					_station.PlasticContributed += amount;
					break;
				case CurrencyType.Alloy:
					_station.AlloyContributed += amount;
					break;
				case CurrencyType.Exo:
					_station.ExoContributed += amount;
					break;
			}
		}

		public bool CheckIfConverts(CurrencyType type, int amount)
		{
			var resources = GetResourcesConvertedToBarValues();

			switch (type)
			{
				case CurrencyType.Plastic:
					// True when the added amount would fill the source bar, as long as the next
					// bar up is not already full. Exo and Credit never convert.
					return (resources.Plastic + amount >= Cost.Plastic) && !IsFull(CurrencyType.Alloy);
				case CurrencyType.Alloy:
					return resources.Alloy + amount >= Cost.Alloy && !IsFull(CurrencyType.Exo);
			}

			return false;
		}

        public int GetSingleContributionCostForType(CurrencyType type)
        {
            var contributionCost = GetSingleContributionCost(type);
            return contributionCost.GetResource(type);
        }

		public int SolveGemsForContribution(CurrencyType type)
		{
			var constructionMaterialGemValue = _gemConversionLogic.MaterialToGem(GetSingleContributionCostForType(type));
			var constructionTimeGemValue = _gemConversionLogic.TimeSecondsToGem(ContributionConstant.CooldownTimesInSeconds[_station.Level]);

            int rawValue = (constructionMaterialGemValue + constructionTimeGemValue);
            int gemValue = RoundToPrettyGemValue (rawValue);

            return gemValue;
		}

        private int RoundToPrettyGemValue(int inputGemValue)
        {
            // Values of 100 or less are unchanged, 101 to 999 round down to tens (456 becomes
            // 450), and values above 1000 round down to hundreds (1234 becomes 1200). Exactly 1000
            // reaches the final return unchanged.
            if (inputGemValue <= 100) {
                return inputGemValue;
            }

            if (inputGemValue > 100 && inputGemValue < 1000) {
                return (inputGemValue / 10) * 10;
            }

            if (inputGemValue > 1000) {
                return (inputGemValue / 100) * 100;
            }

            return inputGemValue;
        }

		public int GetCost(CurrencyType type) {
			return Constant.UpgradeCost[_station.Level].GetResource(type);
		}

		public int GetConversionCount(CurrencyType type)
		{
			var plastic = _station.PlasticContributed;
			var alloy = _station.AlloyContributed;
			var exo = _station.ExoContributed;

			int plasticConvertCount = 0;
			int alloyConvertCount = 0;

			// Alloy is converted first while exo is short, then plastic while alloy is short, and
			// each plastic step can cascade one alloy step into exo. Both loops stop once the
			// target reaches its cost or the source drops below one cost.
			while (alloy >= Cost.Alloy && exo < Cost.Exo) {
				alloy -= Cost.Alloy;
				exo += GetAlloyToExo (1);
				alloyConvertCount++;
			}

			while (plastic >= Cost.Plastic && alloy < Cost.Alloy) {
				plastic -= Cost.Plastic;
				alloy += GetPlasticToAlloy (1);
				plasticConvertCount++;
			
				if (alloy >= Cost.Alloy && exo < Cost.Exo) {
					alloy -= Cost.Alloy;
					exo += GetAlloyToExo (1);
					alloyConvertCount++;
				}
			}


            switch (type)
			{
				case CurrencyType.Plastic:
					return plasticConvertCount;
				case CurrencyType.Alloy:
			        return alloyConvertCount;
                case CurrencyType.Exo:
			        // Exo is never converted, so its count is 0.
			        return 0;
			}

			throw new ArgumentOutOfRangeException(type.ToString(), type, null);
		}

		public int GetCoolDownTimeSeconds()
		{
			return ContributionConstant.CooldownTimesInSeconds[_station.Level];
		}

		public bool IsFull(CurrencyType type)
		{
			var barValue = GetResourceConvertedToBarValue(type);
			var cost = GetCost(type);

			// A bar is full when its converted value has reached the level's upgrade cost for that
			// currency.
			return barValue >= cost;
		}

		public CurrencyType ConvertToCurrencyType(int currencyType)
		{
			// A plain cast with no range check.
			return (CurrencyType)currencyType;

		}

        public StationContributionLogic GetCopy()
        {
            // Builds a new AllianceStationCommon from the listed fields, so contributions made
            // through the copy leave the wrapped station unchanged.
            var copy = new StationContributionLogic(
                new AllianceStationCommon 
                {
                        AllianceId = _station.AllianceId, 
                        AlloyContributed = _station.AlloyContributed, 
                        ExoContributed = _station.ExoContributed,
                        GalaxySlotNumber = _station.GalaxySlotNumber,
                        Id = _station.Id,
                        IsUpgrading = _station.IsUpgrading,
                        LastRingChangedTime = _station.LastRingChangedTime,
                        Level = _station.Level,
                        PlasticContributed = _station.PlasticContributed,
                        State = _station.State,
                        SubType = _station.SubType
                }
            );

            return copy;
        }
    }
}
