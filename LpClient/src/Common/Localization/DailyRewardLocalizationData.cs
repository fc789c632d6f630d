using System.Linq;
using Common.Enum;

namespace Common.Localization
{
    public class DailyRewardLocalizationData
    {
        public string BarExplanation { get; set; }

        /// <summary>
        /// Texts of a day's resource reward, one for each status.
        /// </summary>
        public DailyRewardStateLocalizationData[] CurrencyStates { get; set; }

        /// <summary>
        /// Texts of each chest of the row, found by ChestIndex.
        /// </summary>
        public DailyRewardChestLocalizationData[] Chests { get; set; }

        public DailyRewardStateLocalizationData GetCurrencyLocalization(DailyRewardStatus status)
        {
            return LocalizationPackage.GetLocalizationOfType(status, CurrencyStates, t => t.Type == status);
        }

        /// <summary>
        /// A chest without its own entry gives an empty text.
        /// </summary>
        public DailyRewardStateLocalizationData GetChestLocalization(int chestNumber, DailyRewardStatus status)
        {
            var chest = Chests == null ? null : Chests.FirstOrDefault(c => c != null && c.ChestIndex == chestNumber);
            var states = chest == null ? null : chest.States;
            return LocalizationPackage.GetLocalizationOfType(status, states, t => t.Type == status);
        }
    }
}
