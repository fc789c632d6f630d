/*
 * Supplies the profanity list as the text of the TextAsset loaded from Resources at
 * Profanity/profanity. The localization-package method always throws NotImplementedException.
 */
using UnityEngine;
using Common.TextFilters;

namespace LpClient.Utility
{
    public class ProfanityFileReader : IFileReader
    {
        public string GetProfanities()
        {
            var content = Resources.Load("Profanity/profanity", typeof (TextAsset)) as TextAsset;
            return content.text;
        }

        public string GetDefaultLocalizationPackage()
        {
            throw new System.NotImplementedException();
        }
    }
}
