/*
 * Holds the active LocalizationPackage as lazily loaded static state and decides which language to
 * load. The selected language is stored as an int in PersistentData and defaults to English when
 * absent. Instance loads that language synchronously on first access, unless LoadLanguage,
 * LoadLanguageAsync or a finished download has already set it. DownloadLanguage fetches a
 * compressed remote key-value file, strips a UTF-8 byte-order mark if one is present, and hands
 * the text to the shared processor, which replaces Instance when the callback runs.
 */
using System;
using System.Linq;
using Common.Enum;
using Common.Localization;
using Common.Localization.KeyValue;
using Common.Localization.LanguageCode;
using LpClient.Localization.StringProcessor;
using LpClient.PushNotification;
using LpClient.Threading;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Localization
{
	public class LocalizationManager
	{
		private const string LanguageSelectionKey = "SelectedLanguage";
		private const string LanguageVersionKey = "SelectedLanguageVersion";

		private static ClientKeyValueLocalizationProcessor _processor = new ClientKeyValueLocalizationProcessor();
		private static LocalizationPackage _instance;

		public static LocalizationPackage Instance
		{
			get
			{
				if (_instance == null)
				{
					LoadLanguage(GetSelectedLanguage());
				}
				return _instance;
			}
			private set { _instance = value;}
		}

		public static void DownloadLanguage(Language lang, string url)
		{
			var downloader = new WebDownloader();
			// GetVersionFromUrl returns 1 for any URL. For the current language, a download
			// therefore happens only when the stored version differs from 1.
			var version = PersistentData.LoadData<int>(LanguageVersionKey);
			var currentLanguage = GetSelectedLanguage();
			var newLanguage = lang;
			var newVersion = GetVersionFromUrl(url);
			if (newLanguage != currentLanguage || newVersion != version)
			{
				Debug.Log("Downloading localization from " + url);
				downloader.DownloadCompressed(url, bytes =>
				{
					var text = string.Empty;
					var encoding = new System.Text.UTF8Encoding(true);
					var preamble = encoding.GetPreamble();
					// Each preamble byte is compared with the byte at the same index. If any
					// differ, the data has no BOM and is decoded whole; otherwise the BOM bytes
					// are skipped before decoding.
					var nonMatchBom = preamble.Where((p, i) => p != bytes[i]);
					if (nonMatchBom.Any())
					{
						text = encoding.GetString(bytes);
					}
					else
					{
						text = encoding.GetString(bytes.Skip(preamble.Length).ToArray());
					}
					
					// Replaces the active package whenever the download callback runs, not when
					// DownloadLanguage returns.
					Instance = _processor.LoadRemoteKeyValue(text);
				});
			}
		}

		public static Language GetSelectedLanguage()
		{
			var language = 0;
			// TryLoadData reports whether a value exists, and the out value is used only when it
			// does.
			var intValueStored = PersistentData.TryLoadData<int>(LanguageSelectionKey, out language);
			if (intValueStored)
			{
				return (Language)language;
			}
			return Language.English;
		}

		public static void SaveLanguage(Language lang)
		{
			// Stored as an int to match the cast read back in GetSelectedLanguage. This does not
			// load the package; it only persists the choice and pushes the notification language
			// code when a RemoteNotificationManager exists.
			PersistentData.SaveData(LanguageSelectionKey, (int)lang);
			var converter = new OneSignalLanguageConverter();
			if (RemoteNotificationManager.Instance != null)
			{
				RemoteNotificationManager.Instance.RegisterLanguageCode(converter.GetCode(lang));
			}
		}

		public static bool HasLanguageSaved()
		{
			return PersistentData.HasKey(LanguageSelectionKey);
		}

		public static void LoadLanguage(Language lang)
		{
			Instance = _processor.LoadLanguage(lang);
		}

		/// <summary>
		/// Instance is set before onDone runs, so the callback sees the new package.
		/// </summary>
		public static void LoadLanguageAsync(Language lang, Action onDone)
		{
			_processor.LoadLanguageAsync(lang, package =>
			{
				Instance = package;
				if (onDone != null)
				{
					onDone();
				}
			});
		}

		private static int GetVersionFromUrl(string url)
		{
			var version = 1;
			return version;
		}
	}
}
