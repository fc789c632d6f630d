namespace Common.Constants.Campaign.Enum
{
    public enum CampaignTargetType
    {
        Overseer = 0,
        Player = 1
    }
}
