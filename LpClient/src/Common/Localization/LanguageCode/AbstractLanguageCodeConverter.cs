/*
 * Maps Language values to two-letter codes and back through one shared table; languages missing
 * from the table get DefaultCode.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Enum;

namespace Common.Localization.LanguageCode
{
	public abstract class AbstractLanguageCodeConverter
	{
		protected Dictionary<Language, string> _codes = new Dictionary<Language, string>()
		{
			{Language.English, "en"},
			{Language.Finnish, "fi"},
			{Language.Portuguese, "pt"},
			{Language.French, "fr"},
			{Language.Spanish, "es"},
			{Language.German, "de"},
            {Language.Italian, "it"},
		};

		protected virtual Dictionary<Language, string> Codes
		{
			get
			{
				return _codes;
			}
		}

		public virtual string DefaultCode
		{
			get {
				return "en";
			}
		}

		public string GetCode(Language lang)
		{
			if (Codes.ContainsKey(lang))
			{
				return Codes[lang];
			}

			return DefaultCode;
		}

		/// <summary>
		/// When a hyphen is present, only the first two characters are kept, so "pt-BR" gives
		/// Portuguese; codes that match nothing return default(Language).
		/// </summary>
		public Language GetLanguage(string langCode)
		{
			var language = langCode;

			if (language.Contains("-"))
			{
				language = language.Substring(0, 2);
			}

			return Codes.FirstOrDefault(k => k.Value.Equals(language)).Key;
		}
	}
}
