namespace Common.Enum
{
    /// <summary>
    /// Explicit numbers keep stored statuses stable; CurrentDayRedeemed is the intended default.
    /// </summary>
    public enum DailyRewardStatus
    {
        //Day has been reached and reward is collected
        Redeemed = 0,
        
        //Day has passed and reward is inaccesible
        Missed = 1,
        
        //The day is ongoing and the reward can be collected
        CurrentlyAvailable = 2,
        
        //The day is in the future and is not accessible at this time
        AvailableLater = 3,
        
        //The day should not be shown at this point
        NotVisible = 4,
        
        //Day has been passed but reward is already collected (Should be used as default)
        CurrentDayRedeemed = 5,
    }
}
