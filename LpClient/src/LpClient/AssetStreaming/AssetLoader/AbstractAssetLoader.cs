/*
 * Prepares the game's asset bundles at startup and then switches to the start scene.
 * StartLoadingAssets makes sure a language is saved and then runs a nested callback chain.
 * CheckAndGetAssets lists blobs, filters them by version and quality, checks cached files by MD5
 * and downloads the rest one at a time. CleanUpOldAssets deletes stale cache files.
 * TryPatchingAsset produces the main package by binary patch or copy. LoadAssets opens the bundles
 * and LoadMainScene changes scene. Each step continues only through its callback, and status and
 * progress go through the shared AssetStreamer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LpClient.AssetStreaming;
using LpClient.AzureStorage;
using LpClient.AzureStorage.Login;
using LpClient.BinaryPatcher;
using LpClient.GameSystems;
using LpClient.Localization;
using Common.Localization;
using Common.Utils;
using Common.Enum;
using LpClient.Utility.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Profiling;

namespace LpClient.AssetStreaming.AssetLoader
{
    public abstract class AbstractAssetLoader
    {
        /// <summary>
        /// AssetStreamer hosts coroutines and holds the info label, progress values and asset
        /// quality. SceneBundle keeps the loaded main package so a later LoadAssets can unload it
        /// first.
        /// </summary>
        protected AssetStreamer AssetStreamer;
        protected AssetBundle SceneBundle;
        /// <summary>
        /// Shared by all loaders: the original storage is used to list blobs with their checksums,
        /// and the CDN connection to download them.
        /// </summary>
        private static readonly AzureBlobStorageConnection AzureOriginalStorageConnection = new AzureBlobStorageConnection(new AzureAssetsPublicLogin());
        private static readonly AzureBlobStorageConnection AzureCdnStorageConnection = new AzureBlobStorageConnection(new AzureCdnPublicLogin());

        protected AbstractAssetLoader(AssetStreamer assetStreamer)
        {
            AssetStreamer = assetStreamer;
        }

        public void StartLoadingAssets(UILabel infoLabel)
        {
            AssetStreamer.InfoLabel = infoLabel;

            AssetLog.Log("Starting to load assets");
            ProfilingLog.LogMemory("Starting to load assets");
            Resources.UnloadUnusedAssets();
            ProfilingLog.LogMemory("unload unused assets");

            // Keeps the streamer object alive across scene loads, including the LoadScene calls in
            // LoadMainScene and HandleDiskFull.
            UnityEngine.Object.DontDestroyOnLoad(AssetStreamer.gameObject);
            AssetStreamer.DownloadProgress = 0;

            // Fixes the order: download, then clean the cache against the new asset list, then
            // patch, then load bundles, then switch scene.
            System.Action checkAndGetAssets = () =>
            {
                CheckAndGetAssets(() =>
                {
                    CleanUpOldAssets();
                    TryPatchingAsset(() =>
                    {
                        LoadAssets();
                        ProfilingLog.LogMemory("before loading main scene");
                        LoadMainScene();
                    });
                });
            };
  
            if(!LocalizationManager.HasLanguageSaved())
            {
                // On first launch the locale is detected before the chain starts, so the checking
                // text uses the detected language. The boolean result is ignored.
                SingletonMonobehaviourReadOnly<CountryCodeLocator>.Instance.DetectLocaleUsingNativePlugins((b, language) =>
                    {
                        LocalizationManager.SaveLanguage(language);
                        LocalizationManager.LoadLanguage(language);
                        checkAndGetAssets();
                    });
            }
            else
            {
                checkAndGetAssets();
            }
        }

        public virtual void CheckAndGetAssets(Action onAssetsDownloaded)
        {
            // In test mode the quality already set on AssetStreamer is kept instead of being
            // computed.
            if (!AssetStreamer.Test) AssetStreamer.AssetQuality = AssetQualityLogic.GetAssetQuality();
            AssetStreamer.InfoLabel.text = LocalizationManager.Instance.GameInit.CheckingAsset;

            CheckInternet(() =>
            {
                var watch = new System.Diagnostics.Stopwatch();
                watch.Start();
                AzureOriginalStorageConnection.ListBlobs((blobsList) =>
                {
                    AssetLog.Log("Listing blobs took " + watch.Elapsed.TotalSeconds + " seconds");
                    // A null list means listing failed. The whole method reruns at once, including
                    // the internet check, with no delay or retry limit.
                    if (blobsList != null)
                    {
                        watch.Reset();
                        watch.Start();
						var assetList = GetAssetList(blobsList, AssetQualityLogic.CurrentAssetsVersion, AssetStreamer.AssetQuality);
                        // The version file is written from the filtered list before any download,
                        // and CleanUpOldAssets later reads the current assets back.
                        AssetQualityLogic.WriteVersionFile(assetList);
						var neededAssets = GetNeededAssets(assetList);
                        AssetLog.Log("Solving needed assets took " + watch.Elapsed.TotalSeconds + " seconds");
                        AssetLog.Log("Blobs list retrieved. Downloading assets");
                        watch.Reset();
                        watch.Start();
						DownloadAssets(neededAssets, () => {
                            AssetLog.Log("Downloading assets took " + watch.Elapsed.TotalSeconds + " seconds");
							AssetLog.Log("Assets are ready");
                            // Runs the continuation through a coroutine so it starts one frame
                            // later rather than inside the download callback.
                            AssetStreamer.StartCoroutine(HandleAssetsDownloaded(onAssetsDownloaded));
                        });
                    }
                    else
                    {
                        AssetLog.Log("Failed to retrieve blobs list. Trying again");
                        CheckAndGetAssets(onAssetsDownloaded);
                    }
                });
            });
        }

	    IEnumerator HandleAssetsDownloaded(Action onAssetsDownloaded)
	    {
	        yield return null;
	        onAssetsDownloaded();
	    }

        /// <summary>
        /// Cache files are matched by file name only. For a key
        /// "&lt;version&gt;/&lt;quality&gt;/bundle" the kept name is "bundle". Files whose names
        /// contain "version", the texture array package name or the patched main package name are
        /// never deleted.
        /// </summary>
        public virtual void CleanUpOldAssets()
        {
            var info = new DirectoryInfo(AssetQualityLogic.PathToAssetsCache);
            var fileInfo = info.GetFiles();
            var assets = AssetQualityLogic.GetCurrentAssets();

            HashSet<string> localBlobs = new HashSet<string>();
            foreach (var pair in assets)
            {
                // LastIndexOf returns -1 for a key without '/', and Substring(0) then keeps the
                // whole key.
                var keys = pair.Key.LastIndexOf("/", StringComparison.Ordinal);
                var blob = pair.Key.Substring(keys + 1);
                localBlobs.Add(blob);
                AssetLog.Log("Adding to  local blob list: " + blob);
            }

            foreach (FileInfo file in fileInfo)
            {
                if (file.Name.Contains("version") || file.Name.Contains(AssetQualityLogic.TextureArrayPackageName) || file.Name.Contains(AssetQualityLogic.PatchedMainPackageName)) continue;
                if (!localBlobs.Contains(file.Name))
                {
                    AssetLog.Log("Removing local file: " + file.Name);
                    File.Delete(file.FullName);
                }
            }
        }

		/// <summary>
		/// Carrier or LAN reachability continues at once. Otherwise a popup is shown, and
		/// dismissing it checks again, repeating until a connection is found.
		/// </summary>
		protected void CheckInternet(Action callBack)
		{
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				callBack();
			}
			else
			{
                var popupContentLocalizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.NoInternetCheckConnection);
                DisplayMessage(popupContentLocalizationData.Title, popupContentLocalizationData.Content, popupContentLocalizationData.Button1Text, () => CheckInternet(callBack));
			}
		}

        protected void DisplayMessage(string title, string message, string ok, Action callBack)
        {
            AndroidMessage msg = AndroidMessage.Create(title, message, ok);
            // The callback runs when the native dialog completes, which is how the retry and
            // restart flows continue.
            msg.OnComplete += callBack;
        }

        /// <summary>
        /// Compares the anchor's AndroidVersion with the current assets version; that field is used
        /// here on every platform. If they are equal, the anchor package is copied over the main
        /// package path. Otherwise the main package is rebuilt from the anchor plus the patch file,
        /// unless it already passes MainAssetIsAvailable.
        /// </summary>
        protected void TryPatchingAsset(Action onDone)
        {
            AssetVersion anchorVersion = AssetQualityLogic.CurrentAnchorAssetsVersion;
            if (anchorVersion == null) throw new InvalidOperationException("Anchor version file is not available");
		    string anchorVersionForCurrentPlatform = null;
            anchorVersionForCurrentPlatform = anchorVersion.AndroidVersion;

			
		    bool currentPackageIsAnchor = anchorVersionForCurrentPlatform == AssetQualityLogic.CurrentAssetsVersion;
		    if (!currentPackageIsAnchor)
            {
				if (!MainAssetIsAvailable)
				{
					AssetLog.Log("Patched bundle does not exist or corrupted. Patching anchor package to produce patched package");
					try
					{
						var input = new FileStream(AssetQualityLogic.PathToAnchorAssetsPackage, FileMode.Open,
							FileAccess.Read, FileShare.Read);
						var output = new FileStream(AssetQualityLogic.PathToAssetsPackage, FileMode.Create);
						// Patching runs as a coroutine that reports ProcessingProgress. onDone
						// runs only after both streams are disposed, so LoadAssets never opens a
						// package that is still being written.
						AssetStreamer.StartCoroutine(BinaryPatchUtility.ApplyCoroutine(input,
							() => new FileStream(AssetQualityLogic.PathToAssetsPatchFile, FileMode.Open, FileAccess.Read, FileShare.Read),
							output, (progress) => AssetStreamer.ProcessingProgress = progress, () =>
							{
								input.Dispose();
								output.Dispose();
								AssetLog.Log("Patching is done");
								onDone();
							}));
					}
					catch (FileNotFoundException e)
					{
						AssetLog.LogError("Could not open " + e.FileName);
					}
				}
				else
				{
					AssetLog.Log(
						"Patching has already been done, no more patching needed");
					onDone();
				}
		    }
            else
            {
				AssetLog.Log("Current package is anchor package. Copying over");
                File.Copy(AssetQualityLogic.PathToAnchorAssetsPackage, AssetQualityLogic.PathToAssetsPackage, true);
		        onDone();
            }
        }

        /// <summary>
        /// Checks only that the package exists and that its length matches what
        /// BinaryPatchUtility.IsSizeMatch derives from the patch file. Content is not verified.
        /// </summary>
        private bool MainAssetIsAvailable
        {
            get
            {
                var mainAssetFileInfo = new FileInfo(AssetQualityLogic.PathToAssetsPackage);
				return mainAssetFileInfo.Exists && BinaryPatchUtility.IsSizeMatch(mainAssetFileInfo.Length,
					() => new FileStream(AssetQualityLogic.PathToAssetsPatchFile, FileMode.Open));
            }
        }

        protected void LoadMainScene()
        {
            AssetLog.Log("scene bundle: " + SceneBundle);

            // Records the streaming music's current time before the scene switch. A missing music
            // object is only logged and does not stop the switch.
            if (AssetStreamer.StreamingMusic != null)
            {
                AssetStreamer.StreamingMusic.RecordCurrentTime();
            }
            else
            {
                AssetLog.LogError("Streaming Music is null");
            }

            SceneManager.LoadScene(AssetQualityLogic.StartSceneName);
        }

        public virtual void LoadAssets()
        {
            if (SceneBundle != null)
            {
                AssetLog.Log("Unloading the asset bundle");
                // Passing true also unloads objects already loaded from the previous bundle.
                SceneBundle.Unload(true);
            }

            AssetLog.Log("Total scene count in build settings: " + SceneManager.sceneCountInBuildSettings);

            SceneBundle = AssetBundle.LoadFromFile(AssetQualityLogic.PathToAssetsPackage);
		    // The texture array bundle is opened only to prove it loads, and is unloaded again in
		    // both branches.
		    var textureArrayBundle = AssetBundle.LoadFromFile(AssetQualityLogic.PathToTextureArrayPackage);

			if (SceneBundle == null || textureArrayBundle == null)
            {
				AssetLog.LogError("Cannot load scene bundle, restarting the process");
				if (textureArrayBundle != null) textureArrayBundle.Unload(true);
                // A failed load is treated as a full disk: the popup's button reloads scene 0,
                // which restarts the whole process.
                HandleDiskFull();
            }
			else
			{
				textureArrayBundle.Unload(true);
				AssetLog.Log("Loaded scene bundle");
				ProfilingLog.LogMemory("scene bundle loaded, size: " + Profiler.GetRuntimeMemorySize(SceneBundle));
			}
        }

		/// <summary>
		/// Keeps only blobs whose first path segment equals the version and whose second segment
		/// parses to the requested quality. The values, which are checksums, are carried over
		/// unchanged.
		/// </summary>
		private Dictionary<string, string> GetAssetList(Dictionary<string, string> assetsList, string version, AssetQuality quality)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var blob in assetsList)
            {
                string streamVersion;
                AssetQuality assetQuality;
                GetAssetsVersionAndQuality(blob.Key, out streamVersion, out assetQuality);

                if (streamVersion.Equals(version) && assetQuality == quality)
                {
                    result.Add(blob.Key, blob.Value);
                }
            }
            return result;
        }

        private void GetAssetsVersionAndQuality(string blob, out string version, out AssetQuality assetQuality)
        {
            // Keys need at least two non-empty segments, and Enum.Parse throws if the second
            // segment is not an AssetQuality name.
            string[] splitBlob = blob.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
            version = splitBlob[0];
            assetQuality = (AssetQuality)Enum.Parse(typeof(AssetQuality), splitBlob[1]);
        }

        private Dictionary<string, string> GetNeededAssets(Dictionary<string, string> assetsList)
        {
            Dictionary<string, string> neededAsset = new Dictionary<string, string>();
            foreach (var blob in assetsList)
            {
                if (!IsAssetAvailableLocally(blob))
                {
                    neededAsset.Add(blob.Key, blob.Value);
                    AssetLog.Log(blob + " matches required version. Will be downloaded");
                }
                else
                {
                    AssetLog.Log(blob + " available locally. Continuing");
                }
            }
            return neededAsset;
        }

        /// <summary>
        /// A cached file counts only if the MD5 of its bytes equals the blob value exactly, so that
        /// value must use the same string format as GetMd5Hash. A file with a different hash is
        /// downloaded again.
        /// </summary>
        private bool IsAssetAvailableLocally(KeyValuePair<string, string> blob)
        {
            //remove parent folder reference for caching use
            var keys = blob.Key.LastIndexOf("/", StringComparison.Ordinal);
            var localName = blob.Key.Substring(keys + 1);

            string savePath = string.Format("{0}/{1}", AssetQualityLogic.PathToAssetsCache, localName);
            if (File.Exists(savePath))
            {
                var file = File.ReadAllBytes(savePath);
                var localBlobChecksum = file.GetMd5Hash();
              
                if (localBlobChecksum.Equals(blob.Value))
                {
                    return true;
                }
            }

            return false;
        }
	    
        private void DownloadAssets(Dictionary<string, string> assetsList, Action onAssetsReady)
		{
		    int totalAssetsToDownload = assetsList.Count;
			DownloadBundleBlob(totalAssetsToDownload, assetsList, onAssetsReady);
	    }

		/// <summary>
		/// Downloads blobs one at a time by recursing from each completion callback. It removes
		/// each finished key from the dictionary it was given, so it mutates the caller's
		/// dictionary, and calls onAssetsReady once that dictionary is empty. An empty dictionary
		/// finishes immediately.
		/// </summary>
		private void DownloadBundleBlob(int totalAssetsToDownload, Dictionary<string, string> blobsToDownload, Action onAssetsReady)
		{
			if (blobsToDownload.Count == 0)
			{
				onAssetsReady();
				return;
			}

			var currentBlob = blobsToDownload.First();
		    AssetLog.Log("Handling " + currentBlob.Key);
			int keys = currentBlob.Key.LastIndexOf("/", StringComparison.Ordinal);
			string blobName = currentBlob.Key.Substring(keys + 1);
			string savePath = AssetQualityLogic.PathToAssetsCache;
			var savePathAndName = string.Format("{0}/{1}", savePath, blobName);

            // Any old copy is deleted first so the download writes a fresh file.
            if (File.Exists(savePathAndName))
            {
                File.Delete(savePathAndName);
            }

		    AzureCdnStorageConnection.GetBlob(currentBlob.Key, savePath, false,
				() =>
			    {
				    AssetLog.Log(currentBlob.Key + " downloaded");
				    blobsToDownload.Remove(currentBlob.Key);
				    DownloadBundleBlob(totalAssetsToDownload, blobsToDownload, onAssetsReady);
			    },
				completionPercentage => AssetStreamer.DownloadProgress += (completionPercentage - (AssetStreamer.DownloadProgress - (100 / totalAssetsToDownload) * (totalAssetsToDownload - blobsToDownload.Count)) * totalAssetsToDownload) / totalAssetsToDownload,
			    HandleDiskFull);
		}

		/// <summary>
		/// Used both for download failures and for bundles that fail to open. Confirming the popup
		/// reloads scene 0 to start over.
		/// </summary>
		private void HandleDiskFull()
		{
            PopupContentLocalizationData localizationData =
                LocalizationManager.Instance.GetPopupLocalizationData(PopupType.FullHardDisk);
		    DisplayMessage(localizationData.Title, localizationData.Content, localizationData.Button1Text, () => SceneManager.LoadScene(0));
		}
	}
}
