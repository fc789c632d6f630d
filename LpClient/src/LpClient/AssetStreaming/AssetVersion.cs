/*
 * Holds per-platform asset version strings, read and written as XML by AssetVersionHandler.
 */
using UnityEngine;

namespace LpClient.AssetStreaming
{
    public class AssetVersion 
    {
        public string IosVersion { get; set; }

        public string AndroidVersion { get; set; }
    }
}
