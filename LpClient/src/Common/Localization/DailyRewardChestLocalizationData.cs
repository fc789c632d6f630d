/*
 * Groups the per-state texts of the daily reward chest at ChestIndex.
 */
namespace Common.Localization
{
    public class DailyRewardChestLocalizationData
    {
        public int ChestIndex { get; set; }
        public DailyRewardStateLocalizationData[] States { get; set; }
    }  
}
