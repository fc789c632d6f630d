/*
 * Builds LocalizationPackage objects from text assets loaded through Unity Resources. Each load
 * starts from the default package file and merges a key-value text into it: either the bundled
 * file mapped to the language, or a downloaded string in LoadRemoteKeyValue. The result then goes
 * through CheckRevertToDefault against the English key-value file, and EnsureNoNull runs last. The
 * DEBUG language skips the key-value merge and returns the default package alone. The async path
 * reads assets on the calling thread and moves only the unescape and deserialize work off it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Common.Enum;
using Common.Localization;
using Common.Localization.KeyValue;
using LpClient.Threading;
using UnityEngine;

namespace LpClient.Localization.StringProcessor
{
	public class ClientKeyValueLocalizationProcessor : AbstractLocalizationProcessor
	{
		private readonly string DefaultPackageFileName = "LocalizationPackage/DefaultLocalizationPackage";

		/// <summary>
		/// Languages missing from this map fall back to the English file in GetLocalFilePath, with
		/// an error logged.
		/// </summary>
		private readonly Dictionary<Language, string> KeyValueFileMapping = new Dictionary<Language, string>()
		{
			{Language.English,          "LocalizationPackage/DefaultKeyValue.xliff"},
            {Language.Portuguese,       "LocalizationPackage/pt-PT.xliff"},
			{Language.French,           "LocalizationPackage/fr.xliff"},
			{Language.German,           "LocalizationPackage/de.xliff"},
            {Language.Italian,          "LocalizationPackage/it.xliff"},
            {Language.Spanish,          "LocalizationPackage/es.xliff"},
            {Language.Whisker,  "LocalizationPackage/DefaultKeyValueWhisker.xliff"}
		};

		public override LocalizationPackage LoadLanguage(Language lang)
		{
			// DEBUG uses only the default package, with no key-value merge and no
			// revert-to-default step.
			if (lang == Language.DEBUG)
			{
				var packageFileText = LoadFileResource(DefaultPackageFileName);
				var package = DeserializeLocalization(packageFileText);
				EnsureNoNull(package);
				return package;
			}

			return base.LoadLanguage(lang);
		}

		public void LoadLanguageAsync(Language lang, Action<LocalizationPackage> onDone)
		{
			LoadInitialPackageAsync(lang, package =>
			{
				CheckRevertToDefault(package);
				EnsureNoNull(package);
				if (onDone != null)
				{
					onDone(package);
				}
			});
		}

		private void LoadInitialPackageAsync(Language lang, Action<LocalizationPackage> onDone)
		{
			// Resources.Load must run on Unity's main thread, so both assets are read before
			// Async.Run. Only unescaping and deserializing happen in the background.
			var packageFileText = LoadFileResource(DefaultPackageFileName);
			var keyValueFileText = LoadFileResource(GetLocalFilePath(lang));
			Async.Run(() =>
			{
				keyValueFileText = Regex.Unescape(keyValueFileText);
				var package = DeserializeLocalization(packageFileText, keyValueFileText);
				return package;
			}).ContinueInMainThread(package =>
			{
				if (onDone != null)
				{
					onDone(package);
				}
			});
		}

		public LocalizationPackage LoadRemoteKeyValue(string remoteKeyValueString)
		{
			var packageFileText = LoadFileResource(DefaultPackageFileName);
			// Regex.Unescape turns escape sequences such as \n in the downloaded text into real
			// characters, the same treatment bundled files get.
			remoteKeyValueString = Regex.Unescape(remoteKeyValueString);
			var package = DeserializeLocalization(packageFileText, remoteKeyValueString);
			CheckRevertToDefault(package);
			EnsureNoNull(package);
			return package;
		}

		protected override LocalizationPackage LoadInitialPackage(Language lang)
		{
			var packageFileText = LoadFileResource(DefaultPackageFileName);
			var keyValueFileText = LoadFileResource(GetLocalFilePath(lang));
			keyValueFileText = Regex.Unescape(keyValueFileText);
			var package = DeserializeLocalization(packageFileText, keyValueFileText);
			return package;
		}

		protected override void CheckRevertToDefault(LocalizationPackage package)
		{
			// Always takes defaults from the English key-value file, whatever language the package
			// was built from.
			var defaultKeyValueText = LoadFileResource(KeyValueFileMapping[Language.English]);
			var defaultKeyValue = new KeyValueLocalizationPackage();
			defaultKeyValue.ReadText(defaultKeyValueText);
			UpdateLocalizationWithKeyValue(package, defaultKeyValue);
		}

		private string LoadFileResource(string path)
		{
			var textFile = Resources.Load(path, typeof (TextAsset)) as TextAsset;
			// A missing asset, or one that is not a TextAsset, yields null and becomes an
			// exception naming the path, so callers never get null text.
			if (textFile == null)
			{
				throw new InvalidOperationException("Could not load path " + path);
			}
			
			return textFile.text;
		}

		private string GetLocalFilePath(Language lang)
		{
			if (KeyValueFileMapping.ContainsKey(lang))
			{
				return KeyValueFileMapping[lang];
			}

			// Unknown languages are logged and served the English file instead of failing.
			Log.Error("language not supported locally: " + lang);
			return KeyValueFileMapping[Language.English];
		}

		private void SaveFileResource(string fileContent, string path)
		{
		}
	}
}
