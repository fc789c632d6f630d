using Common.Localization;
using LpClient.Localization;
using LpClient.UIRevamped.ActivityLog;

namespace LpClient.Initialization
{
    /// <summary>
    /// Hands the activity log the UI texts of the language loaded now.
    /// </summary>
    public class LocalizationWrapper : ILocalizationData
    {
        public UITextsLocalizationData UITexts
        {
            get { return LocalizationManager.Instance.UITexts; }
        }
    }
}
