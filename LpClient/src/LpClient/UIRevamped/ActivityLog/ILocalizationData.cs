/*
 * Exposes localized UI texts through one read-only property.
 */
using Common.Localization;

namespace LpClient.UIRevamped.ActivityLog
{
	public interface ILocalizationData
	{
		UITextsLocalizationData UITexts { get; }
	}
}
