/*
 * One key-value entry: an id key, its source text and its translated value.
 */
namespace Common.Localization.KeyValue
{
	public class LocalizationUnit
	{
		public string Key
		{
			get;
			set;
		}

		public string Source
		{
			get;
			set;
		}

		public string Value
		{
			get;
			set;
		}
	}
}
