/*
 * Converts between gems and resources or time using configured piecewise-linear tables. Each
 * conversion pairs a gem-cost mark array with a value mark array, and Convert interpolates between
 * neighbouring marks. ConvertToGem and ConvertFromGem differ only in which array serves as input
 * and which as output. BuildingGemConversionLogic makes durations at or under a configured
 * threshold free.
 */
using System;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;

namespace Common.Logic.GemConversion
{
    public class BuildingGemConversionLogic : GemConversionLogic
    {
        /// <summary>
        /// Durations up to and including the configured instant-speedup seconds cost nothing;
        /// longer ones use the normal table for the whole duration.
        /// </summary>
        public override int TimeSecondsToGem(int amount)
        {
            if (amount <= Conf.Instance.GemConversionConstant.BuildingInstantSpeedupTimeSeconds)
            {
                return 0;
            }

            return base.TimeSecondsToGem(amount);
        }
    }

    public class GemConversionLogic
    {
        private GemConversionConstant ConversionConstant
        {
            get { return Conf.Instance.GemConversionConstant; }
        }

        /// <summary>
        /// Negative entries are clamped to zero before pricing, so a surplus in one resource never
        /// reduces the gem total.
        /// </summary>
        public int ResourceToGem(IResourceGroup resource)
        {
            var resourceClamped = new ResourceGroupCommon
            {
                Credit = Math.Max(0, resource.Credit),
                Plastic = Math.Max(0, resource.Plastic),
                Alloy = Math.Max(0, resource.Alloy),
                Exo = Math.Max(0, resource.Exo),
            };
            return ResourcesToGems(resourceClamped);
        }

        public int GemToTimeSeconds(int amount)
        {
            return ConvertFromGem(amount, ConversionConstant.TimeCostMarks, ConversionConstant.TimeValueMarks);
        }

        public virtual int TimeSecondsToGem(int amount)
        {
            return ConvertToGem(amount, ConversionConstant.TimeCostMarks, ConversionConstant.TimeValueMarks);
        }

        public int GemToCredit(int amount)
        {
            return ConvertFromGem(amount, ConversionConstant.CreditCostMarks, ConversionConstant.CreditValueMarks);
        }

        public int CreditToGem(int amount)
        {
            return ConvertToGem(amount, ConversionConstant.CreditCostMarks, ConversionConstant.CreditValueMarks);
        }

        public int GemToMaterial(int amount)
        {
            return ConvertFromGem(amount, ConversionConstant.MaterialCostMarks, ConversionConstant.MaterialValueMarks);
        }

        public int MaterialToGem(int amount)
        {
            return ConvertToGem(amount, ConversionConstant.MaterialCostMarks, ConversionConstant.MaterialValueMarks);
        }

        /// <summary>
        /// Only positive shortfalls are priced. Alloy, Exo and Plastic share the material table,
        /// while Credit uses its own table.
        /// </summary>
        public int CompensateResources(IResourceGroup resourcesThatNeedCompensation)
        {
            int compensationGemCost = 0;
            if (resourcesThatNeedCompensation.Alloy > 0)
            {
                compensationGemCost += MaterialToGem(Math.Abs(resourcesThatNeedCompensation.Alloy));
            }

            if (resourcesThatNeedCompensation.Exo > 0)
            {
                compensationGemCost += MaterialToGem(Math.Abs(resourcesThatNeedCompensation.Exo));
            }
            if (resourcesThatNeedCompensation.Plastic > 0)
            {
                compensationGemCost += MaterialToGem(Math.Abs(resourcesThatNeedCompensation.Plastic));
            }

            if (resourcesThatNeedCompensation.Credit > 0)
            {
                compensationGemCost += CreditToGem(Math.Abs(resourcesThatNeedCompensation.Credit));
            }

            return compensationGemCost;
        }

        /// <summary>
        /// No clamping is done here; non-positive amounts still contribute zero, because Convert
        /// returns 0 for them.
        /// </summary>
        public int ResourcesToGems(IResourceGroup resouces)
        {
            int total = 0;
            total += MaterialToGem(resouces.Alloy);
            total += MaterialToGem(resouces.Exo);
            total += MaterialToGem(resouces.Plastic);
            total += CreditToGem(resouces.Credit);
            return total;
        }

        protected int ConvertFromGem(int amount, int[] costMarks, int[] valueMarks)
        {
            return Convert(amount, valueMarks, costMarks);
        }

        protected int ConvertToGem(int amount, int[] costMarks, int[] valueMarks)
        {
            return Convert(amount, costMarks, valueMarks);
        }

        /// <summary>
        /// Piecewise-linear interpolation. The input is located among xValues and the result is
        /// read from yValues. Both arrays need the same length, at least two entries, and ascending
        /// x marks with distinct neighbours.
        /// </summary>
        protected int Convert(int amount, int[] yValues, int[] xValues)
        {
            if (amount <= 0)
            {
                return 0;
            }

            int yIndex = 0;
            // The loop keeps the last mark not above the amount and stops at the second-to-last
            // segment. Amounts past the final mark therefore extrapolate along the last segment.
            for (int i = 0; i < yValues.Length - 1; i++)
            {
                if (amount >= xValues[i])
                {
                    yIndex = i;
                }
            }

            // Example with x marks [0,100,1000] and y marks [0,5,20]: an amount of 400 selects
            // segment 1 and gives 5 + 15·(300/900) = 10. An amount of 2000 gives 5 +
            // 15·(1900/900), about 36.7, which rounds to 37.
            float cost = yValues[yIndex] + (yValues[yIndex + 1] - yValues[yIndex])
                         * ((float)(amount - xValues[yIndex]) / (float)(xValues[yIndex + 1] - xValues[yIndex]));

            // Any positive amount costs at least 1, even when interpolation yields less.
            return (int)Math.Round((double)Math.Max(1f, cost));
        }

    }
}
