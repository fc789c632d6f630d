/*
 * Converts a localization package, read and written with XmlSerializer, from literal display
 * strings to GUID ids, and maintains the key-value file that maps each id back to its text.
 * TransferPackge loads existing text-to-id pairs first so known texts keep their ids, replaces
 * strings by reflection, rewrites the package, then writes every id-text pair.
 * DeprecateRemovedStrings drops pairs whose id no longer appears in the package file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Common.Localization.KeyValue;
using IxneBex.Logging.Common;
using File = System.IO.File;
using StreamReader = System.IO.StreamReader;
using StreamWriter = System.IO.StreamWriter;

namespace Common.Localization.KeyValue
{
	public class KeyValueTransferer
	{
		private ILogger Log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// String properties with these names hold identifiers, not display text, and keep their
		/// values; the check uses property names only, never string array elements.
		/// </summary>
		public static List<string> ReservedKeyWords = new List<string> { "Key", "Type", "PushMessageType", "Character" , "SubErrorCode", "MessageSubCode", "ChestIndex", "ProductID"};

		public void TransferPackge(string folderPath, string packageFileName, string keyValueFileName)
		{
			var packageFullPath = folderPath + packageFileName;
			var keyValueFullPath = folderPath + keyValueFileName;

			// Maps text to id; GenerateIds adds to this same dictionary, so the output holds old
			// entries plus new ones.
			var existingIds = GetExistingIds(keyValueFullPath);

			Dictionary<string, string> sourceToIds;

			LocalizationPackage package;

			using (var reader = new StreamReader(packageFullPath))
			{
				var serializer = new XmlSerializer(typeof(LocalizationPackage));
				package = (LocalizationPackage)serializer.Deserialize(reader);
				sourceToIds = GenerateIds(package, existingIds);
			}

			// Opened only after the reader is disposed, because it overwrites the file the package
			// was just read from.
			using (var writer = new StreamWriter(packageFullPath))
			{
				var serializer = new XmlSerializer(typeof(LocalizationPackage));
				serializer.Serialize(writer, package);
			}

			var keyValuePackage = new KeyValueLocalizationPackage();

			foreach (var source in sourceToIds)
			{
				keyValuePackage.Package.Add(new LocalizationUnit{ Key= source.Value, Source = source.Key, Value = source.Key} );
			}

			keyValuePackage.Write(keyValueFullPath);
		}

	    public void DeprecateRemovedStrings(string folderPath, string packageFileName, string keyValueFileName)
	    {
			var packageFullPath = folderPath + packageFileName;
			var keyValueFullPath = folderPath + keyValueFileName;

		    var existingIds = GetExistingIds(keyValueFullPath);
		    var currentIds = GetCurrentIds(packageFullPath);

		    var updatedKeyValue = new KeyValueLocalizationPackage();

		    // An entry is kept only if its id equals a GUID found in the package text; each
		    // dropped pair is logged.
		    foreach (var existingId in existingIds)
		    {
			    bool isInCurrentIds = false;

		        foreach (var currentId in currentIds)
		        {
			        if (currentId.Equals(existingId.Value))
			        {
				        isInCurrentIds = true;
						break;
			        }
		        }

				if(isInCurrentIds)
					updatedKeyValue.Package.Add(new LocalizationUnit { Key = existingId.Value, Source = existingId.Key, Value = existingId.Key });
				else
			        Log.Info("remove "+ existingId.Key + " value: " + existingId.Value);
		    }

		    Log.Info(updatedKeyValue.Package.GetAll().Count);

			updatedKeyValue.OverWrite(keyValueFullPath);
	    }

		/// <summary>
		/// Builds a text-to-id map; when two entries share the same text, the first entry's key
		/// wins.
		/// </summary>
		private Dictionary<string, string> GetExistingIds(string keyValueFullPath)
		{
			var existingIdsDictionary = new Dictionary<string, string>();

			var keyValuePackage = new KeyValueLocalizationPackage();
			keyValuePackage.ReadFile(keyValueFullPath);
			foreach (var localizationUnit in keyValuePackage.Package.GetAll())
			{
				if (!existingIdsDictionary.ContainsKey(localizationUnit.Value))
				{
					existingIdsDictionary.Add(localizationUnit.Value, localizationUnit.Key);
				}
			}

			return existingIdsDictionary;
		}

	    private List<string> GetCurrentIds(string packageFullPath)
	    {
		    var fileText = File.ReadAllText(packageFullPath);
			// Matches 32 hex digits in 8-4-4-4-12 groups with optional hyphens, ignoring case;
			// every occurrence is returned, duplicates included.
			var matches = Regex.Matches(input: fileText, pattern: "[0-9A-F]{8}[-]?([0-9A-F]{4}[-]?){3}[0-9A-F]{12}", options: RegexOptions.IgnoreCase);

		    return matches.Cast<Match>().Select(match => match.Value).ToList();
	    }

		private Dictionary<string, string> GenerateIds(LocalizationPackage package, Dictionary<string, string> sourceToIds)
		{
			ReplaceRecursively(package, sourceToIds);
			return sourceToIds;
		}

		/// <summary>
		/// Visits each public property: nulls and enums are skipped, strings are replaced unless
		/// reserved, array elements are replaced or recursed into, and other objects are recursed
		/// into.
		/// </summary>
		private void ReplaceRecursively(object o, Dictionary<string, string> sourceToIds)
		{
			var type = o.GetType();
			var props = type.GetProperties();

			foreach (var prop in props)
			{
				var value = prop.GetValue(o, null);

				if(value == null)
					continue;

				if (prop.PropertyType == typeof(string))
				{
					if(!ReservedKeyWords.Contains(prop.Name))
						prop.SetValue(o, GenerateNewID((string)value, sourceToIds), null);
				}
				else if(prop.PropertyType.IsArray)
				{
					Array array = (Array)value;
					for (int i = 0; i < array.Length; i++)
					{
						var arrayItem = array.GetValue(i);
						if (arrayItem is string)
						{
							array.SetValue(GenerateNewID((string)arrayItem, sourceToIds), i);
						}
						else
						{
							ReplaceRecursively(arrayItem, sourceToIds);
						}
					}
					prop.SetValue(o, array, null);
				}
				else if(prop.PropertyType.IsEnum)
					continue;
				else
				{
					ReplaceRecursively(value, sourceToIds);
				}
			}
		}

		private string GenerateNewID(string source, Dictionary<string, string> sourceToIds)
		{
			// Values that already parse as GUIDs, or are empty, stay unchanged, so a second
			// transfer on a converted package adds no ids.
			if (IsValidGuid(source) || source.Equals(string.Empty))
				return source;

			// Identical texts share one id: two properties holding the same text get the GUID
			// created the first time that text was seen.
			if (!sourceToIds.ContainsKey(source))
			{
				sourceToIds.Add(source, Guid.NewGuid().ToString());
			}
			return sourceToIds[source];
		}

		private bool IsValidGuid(string s)
		{
			bool isValid = true;
			try
			{
				new Guid(s);
			}
			catch (FormatException)
			{
				isValid = false;
			}
			return isValid;
		}
	}
}
