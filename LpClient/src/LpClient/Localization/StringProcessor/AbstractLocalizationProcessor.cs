using System.IO;
using System.Xml.Serialization;
using Common.Enum;
using Common.Localization;
using Common.Localization.KeyValue;
using IxneBex.Logging.Common;

namespace LpClient.Localization.StringProcessor
{
    /// <summary>
    /// Turns the keyed default package (an XML LocalizationPackage whose strings are keys) and a
    /// key/value file into a LocalizationPackage for one language. Loading a language patches the
    /// keys with that language's values, fills what is left from the default language and leaves
    /// no null in the package.
    /// </summary>
    public abstract class AbstractLocalizationProcessor
    {
        protected static readonly ILogger Log = LogManager.GetCurrentClassLogger();
        private static readonly XmlSerializer PackageSerializer = new XmlSerializer(typeof(LocalizationPackage));

        public virtual LocalizationPackage LoadLanguage(Language lang)
        {
            var package = LoadInitialPackage(lang);
            CheckRevertToDefault(package);
            EnsureNoNull(package);
            return package;
        }

        protected abstract LocalizationPackage LoadInitialPackage(Language lang);

        protected abstract void CheckRevertToDefault(LocalizationPackage package);

        protected LocalizationPackage DeserializeLocalization(string packageFileText)
        {
            using (var reader = new StringReader(packageFileText))
            {
                return (LocalizationPackage) PackageSerializer.Deserialize(reader);
            }
        }

        protected LocalizationPackage DeserializeLocalization(string packageFileText, string keyValueFileText)
        {
            var package = DeserializeLocalization(packageFileText);
            var keyValue = new KeyValueLocalizationPackage();
            keyValue.ReadText(keyValueFileText);
            return new KeyValuePatcher().Patch(keyValue.Package, package);
        }

        /// <summary>
        /// Strings still holding a key (the language had no value for it) take the value from the
        /// given key/value package; strings already translated are not keys there and stay.
        /// </summary>
        protected void UpdateLocalizationWithKeyValue(LocalizationPackage package, KeyValueLocalizationPackage keyValue)
        {
            new KeyValuePatcher().Patch(keyValue.Package, package);
        }

        protected void EnsureNoNull(LocalizationPackage package)
        {
            new NoNullGuaranteer().EnsureNoNull(package);
        }
    }
}
