using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LpClient.AssetStreaming.AssetLoader;
using LpClient.Localization;
using UnityEngine;
using System.Runtime.InteropServices;

namespace LpClient.AssetStreaming
{
    /// <summary>
    /// Starts the loading of assets after the GL extensions have been read on the render thread.
    /// Only one instance does the loading.
    /// </summary>
    public class AssetStreamer : MonoBehaviour {

        public UILabel InfoLabel;
        public AssetStreamingMusic StreamingMusic;

        [Header("Test Asset Streaming On Editor")]
        public AssetQuality AssetQuality;
        public bool Test;

        AbstractAssetLoader _assetLoader = null;

        private static AssetStreamer _loadingStreamer;


        // need to expose the 2 asset downloading percentages on an object derived from MonoBehaviour for TextLabel
        // such that we can simply follow parent hierarchy from AssetStreamer to the UILabel that outputs the DownloadProgress percentage
        private float _downloadProgress;
        public float DownloadProgress
        {
            get
            {
                return _downloadProgress;
            }
            // Setting this rewrites the label with the integer part of the percentage, e.g. 42.9
            // shows as 42.
            set
            {
                _downloadProgress = value;
                if (InfoLabel == null)
                {
                    return;
                }

                var downloadingAssetMessageFormat = LocalizationManager.Instance.GameInit.DownloadingAsset;
                downloadingAssetMessageFormat = StringLogic.Process(downloadingAssetMessageFormat,"DownloadProgress",((int)_downloadProgress).ToString());

                InfoLabel.text = downloadingAssetMessageFormat;
            }
        }

        private float _processingProgress;
        public float ProcessingProgress
        {
            get
            {
                return _processingProgress;
            }
            set
            {
                _processingProgress = value;
                if (InfoLabel == null)
                {
                    return;
                }

                var processingAssetMessageFormat = LocalizationManager.Instance.GameInit.ProcessingAsset;
                processingAssetMessageFormat = StringLogic.Process(processingAssetMessageFormat, "ProcessingProgress", ((int)_processingProgress).ToString());

                InfoLabel.text = processingAssetMessageFormat;
            }
        }

        void Awake()
        {
            _assetLoader = new AndroidAssetLoader(this);
        }

        // Use this for initialization
        IEnumerator Start () {
            // The plugin event runs on the render thread, so the extensions string can be read
            // only after this yield.
            InitGlExtensionsString();


            // Let the RenderThread coroutine do init first
            yield return null;

            RetrieveGlExtensionsString();

            // Check for multiple asset streamers and only take the first one ever awoken.
            var assetStreamers = FindObjectsOfType<AssetStreamer>();
            assetStreamers = assetStreamers.Where(a => a != this && a == _loadingStreamer).ToArray();


            // The streamer that is already loading starts loading with this instance's label, and this
            // object is destroyed.
            if (assetStreamers.Length > 0)
            {
                assetStreamers[0].StartLoadingAssets(InfoLabel);

                AssetLog.Log("Destroying unnecessary asset streamer");
                Destroy(this.gameObject);
            }
            else
            {
                _loadingStreamer = this;
                StartLoadingAssets(InfoLabel);
            }
            

            // Only one asset streamer will take effect, and all other existing instances will share the progress.
        }

        private void RetrieveGlExtensionsString()
        {

            var ptr = GetGlExtensionsFromUnity();
            // Null when the plugin returns a null pointer; AssetQualityLogic then treats
            // extensions as unsupported.
            var glExtensions = Marshal.PtrToStringAnsi(ptr);

            AssetQualityLogic.InitSupportedGlExtensionsString(glExtensions);



        }

        private void InitGlExtensionsString()
        {
            GL.IssuePluginEvent(GetRenderEventFunc(), 1);
        }

        void StartLoadingAssets(UILabel infoText)
        {
            _assetLoader.StartLoadingAssets(infoText);
        }


        [DllImport("GlExtensionsQuery")]
        private static extern System.IntPtr GetGlExtensionsFromUnity();

        [DllImport("GlExtensionsQuery")]
        private static extern System.IntPtr GetRenderEventFunc();
    }
}
