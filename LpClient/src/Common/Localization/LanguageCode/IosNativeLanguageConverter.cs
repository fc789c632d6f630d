/*
 * Adds nothing to the base class, so it uses the shared table and the "en" default.
 */
using Common.Enum;

namespace Common.Localization.LanguageCode
{
	public class IosNativeLanguageConverter : AbstractLanguageCodeConverter
	{}
}
