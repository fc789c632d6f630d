/*
 * Downloads configuration bytes from a URL or from a combined config file under the application's
 * data folder, hands them to Conf.SetConfigurationAsync and raises OnConfigLoaded when that
 * completes. StartLoad stores the URL and starts a coroutine that yields each frame until
 * WebDownloader's callback fires. Inspector flags choose between the local file and a custom URL.
 * Instance refers to the most recently awakened loader, and the component also runs in edit mode.
 */
using System.Collections;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.Network
{
    [ExecuteInEditMode]
    public class ConfigurationLoader : MonoBehaviour
    {
        public delegate void ConfigurationLoaderEvent(bool success);

        public event ConfigurationLoaderEvent OnConfigLoaded = (a) => { };

        public static ConfigurationLoader Instance { get; private set; }
        
        private string _configurationUrl;
        private string _localConfigPath;

        public bool UseCustomConfig;
        public string UseCustomUrl;
        public bool UseLocalConfig;

        void Awake()
        {
            Instance = this;
            this.PrepareLocalConfigPath();
        }

        public void PrepareLocalConfigPath()
        {
            _localConfigPath = "file://" + Application.dataPath + "/_GameAssets/Config/combined_config.gz";
        }

        public void LoadCustomConfig()
        {
            // When UseLocalConfig is set, UseCustomUrl is ignored.
            this.StartLoad(UseLocalConfig ? _localConfigPath : UseCustomUrl);
        }

        public void LoadCustomConfig(string url)
        {
            this.StartLoad(url);
        }

        public void StartLoad(string configUrl)
        {
            _configurationUrl = configUrl;
            StartCoroutine(this.Load());
        }

        private IEnumerator Load()
        {
            var webDownloader = new WebDownloader();
            bool done = false;
            byte[] content = null;

            webDownloader.Download(_configurationUrl, (bytes) =>
            {
                content = bytes;
                done = true;
            });

            while (!done)
            {
                yield return null;
            }

            // The event is raised from the callback passed to SetConfigurationAsync, with done,
            // which is already true once the wait loop has ended.
            yield return StartCoroutine(Common.Constants.Conf.SetConfigurationAsync(content, () => { OnConfigLoaded(done); }));
        }
    }
}
