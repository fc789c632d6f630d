/*
 * Campaign configuration. It holds a list of steps linked by StepId and NextStepId, a step used
 * after the campaign, the starting step for new players, and player search settings. Each step
 * uses TargetType to choose between its player target and overseer target objects.
 */
using Common.Constants.Campaign.Enum;
using SubServerCommon.Utilities;

namespace Common.Constants.Campaign
{
    public class CampaignConstant : ConfigBase
    {
        public CampaignConstant()
        { }
        
        public int BannerToDisappearTimeSeconds { get; set; }
        /// <summary>
        /// Holds a step id, so it needs to match the StepId of an entry in Steps.
        /// </summary>
        public int DefaultStepIdOnPlayerCreation { get; set; }
        
        // ReSharper disable once CollectionNeverUpdated.Global
        public CampaignStepConstant[] Steps { get; set; }

        public CampaignStepConstant AfterCampaignStep { get; set; }

        public TargetPlayerSearchConstant PlayerSearchParams { get; set; }
    }

    public class CampaignStepConstant : ConfigBase
    {
        public CampaignStepConstant()
        { }

        public int StepId { get; set; } // campaign step id
        /// <summary>
        /// Links to the following step by id; ids are plain ints here, with no uniqueness check.
        /// </summary>
        public int NextStepId { get; set; }
        public CampaignTargetType TargetType { get; set; }
        public PlayerTargetConstant PlayerTarget { get; set; }
        public OverseerTargetConstant OverseerTarget { get; set; }
    }
}
