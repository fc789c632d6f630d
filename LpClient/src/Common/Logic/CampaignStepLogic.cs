/*
 * Looks up campaign step constants by step id, through a dictionary built from the configured
 * steps on first use. Also counts the overseer steps that come before a given step in
 * configuration order.
 */
using System.Collections.Generic;
using Common.Constants;
using Common.Constants.Campaign;

namespace Common.Logic
{
    public class CampaignStepLogic
    {
        private static Dictionary<int, CampaignStepConstant> _campaignStepConstants;

        /// <summary>
        /// Built on first access; a duplicate StepId in the configuration makes Add throw.
        /// </summary>
        private static Dictionary<int, CampaignStepConstant> CampaignStepConstants
        {
            get
            {
                if (_campaignStepConstants == null)
                {
                    var campaignConstant = Conf.Instance.CampaignConstant;
                    _campaignStepConstants = new Dictionary<int, CampaignStepConstant>();
                    foreach (var step in campaignConstant.Steps)
                        _campaignStepConstants.Add(step.StepId, step);
                }
                return _campaignStepConstants;
            }
        }

        /// <summary>
        /// Unknown ids fall back to AfterCampaignStep, so this does not return null for a missing
        /// step.
        /// </summary>
        public static CampaignStepConstant GetCampaignStepConstant(int stepId)
        {
            CampaignStepConstants.TryGetValue(stepId, out var campaignStepConstant);
            return campaignStepConstant ?? Conf.Instance.CampaignConstant.AfterCampaignStep;
        }

        /// <summary>
        /// Returns null only when stepId itself is unknown. An unknown NextStepId still yields
        /// AfterCampaignStep.
        /// </summary>
        public static CampaignStepConstant GetNextCampaignStepConstant(int stepId)
        {
            CampaignStepConstants.TryGetValue(stepId, out var campaignStepConstant);
            if (campaignStepConstant != null)
            {
                var nextId = campaignStepConstant.NextStepId;
                var constant = GetCampaignStepConstant(nextId);
                return constant;
            }
            return null;
        }

        /// <summary>
        /// Counts Overseer steps that come before stepId in list order. For example, with steps 1
        /// Overseer, 2 other, 3 Overseer, stepId 3 gives 1. An id not in the list counts every
        /// Overseer step.
        /// </summary>
        public static int GetOverseersDefeated(int stepId)
        {
            var overseersDefeated = 0;
            var constants = Conf.Instance.CampaignConstant;
            foreach (var step in constants.Steps)
            {
                if (step.StepId == stepId)
                    break;
                if (step.TargetType == Common.Constants.Campaign.Enum.CampaignTargetType.Overseer)
                    overseersDefeated++;
            }
            return overseersDefeated;
        }
    }
}
