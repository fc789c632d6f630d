namespace Common.Constants.Campaign.Enum
{
    public enum CampaignTargetType
    {
        Overseer = 0,
        Player = 1,
        /// <summary>
        /// A step without a target.
        /// </summary>
        Nothing = 2
    }
}
