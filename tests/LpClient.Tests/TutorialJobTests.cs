using System;
using System.Linq;
using Common.Enum;
using Example;
using LpClient.Localization;
using LpClient.UIRevamped.ActivityLog;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // The jobs of the language switch and the audio, from the galaxy map of the shared start.
    [Collection("Start")]
    public class LocalizationJobTests
    {
        readonly GalaxyMapStart _start;

        public LocalizationJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Switches the language as the settings do (saved, then loaded), and shows the map's
        // activity log again so that its header takes the package's text.
        static string SwitchLanguageAndShowLogHeader(Language language)
        {
            LocalizationManager.SaveLanguage(language);
            var loaded = false;
            LocalizationManager.LoadLanguageAsync(language, () => loaded = true);
            Assert.True(ExampleStart.TickUntil(() => loaded, 90), "the language did not load");
            var log = UnityEngine.Object.FindObjectOfType<ActivityLogDisplayer>();
            log.gameObject.SetActive(false);
            log.gameObject.SetActive(true);
            return log.Header.text;
        }

        [Fact]
        public void SwitchingToGermanShowsTheGermanTexts()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            try
            {
                Assert.Equal("Aktivitätsprotokoll", SwitchLanguageAndShowLogHeader(Language.German));
                Assert.Equal(Language.German, LocalizationManager.GetSelectedLanguage());
            }
            finally
            {
                Assert.Equal("Activity log", SwitchLanguageAndShowLogHeader(Language.English));
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        [Fact]
        public void ALanguageWithNoPackageFallsBackToTheDefaultTexts()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            try
            {
                Assert.Equal("Activity log", SwitchLanguageAndShowLogHeader(Language.Finnish));
            }
            finally
            {
                SwitchLanguageAndShowLogHeader(Language.English);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }
    }
}
