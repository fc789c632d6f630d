/*
 * Works out where streamed asset bundles and their bookkeeping files live, which asset version the
 * build carries, and which quality tier the device should download. Cache file paths are built
 * from fixed names under Application.temporaryCachePath, while bundle paths are relative strings
 * of the form AssetBundles/version/quality/name. The build's asset version is read once from a
 * Resources text asset and kept in _currentAssetsVersion. The local version file stores one
 * key|value pair per line; ParseVersionFile reads it and WriteVersionFile rewrites it.
 * GetAssetQuality returns FallBack until InitSupportedGlExtensionsString has supplied a GL
 * extension string, and two helpers run git to report checked-out revisions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using System.IO;

namespace LpClient.AssetStreaming
{
    public class AssetQualityLogic
    {
        private const string PackageFolderName = "AssetBundles";

        /// <summary>
        /// Each read creates the cache folder if it is absent, so the folder exists before any
        /// dependent path property is used for file access. The returned string ends with a slash.
        /// </summary>
        public static String PathToAssetsCache
        {
            get
            {
                String pathToCache = String.Format("{0}/{1}/",
                                            Application.temporaryCachePath,
                                            PackageFolderName);

                if (!Directory.Exists(pathToCache))
                {
                    Directory.CreateDirectory(pathToCache);
                }

                return pathToCache;
            }
        }

        /// <summary>
        /// Version file descripting asset version and patch information
        /// </summary>
        public static String PathToAssetsVersionFile
        {
            get
            {
                return String.Format("{0}/{1}", PathToAssetsCache, VersionFileName);
            }
        }


        public static String VersionFileName
        {
            get
            {
                return "version.txt";
            }
        }

        public static String PathToAssetsPatchFile
        {
            get
            {
                return String.Format("{0}/{1}", PathToAssetsCache, PatchFileName);
            }
        }

        public static String PatchFileName
        {
            get
            {
                return "patch";
            }
        }

        /// <summary>
        /// These are required for patching, which will be 
        /// included with each the asset version.
        /// </summary>
        public static String PathToAssetsPackage
        {
            get
            {
                // Depends on CurrentAssetsVersion, so this throws InvalidOperationException when
                // the version resource is missing.
                return String.Format("{0}/{1}",
                    PathToAssetsCache, PatchedMainPackageName);
            }
        }

        /// <summary>
        /// This is for generating patch
        /// </summary>
        public static String PathToAnchorAssetsPackage
        {
            get
            {
                return String.Format("{0}/{1}",
                    PathToAssetsCache, MainPackageName + "_anchor");
            }
        }

        /// <summary>
        /// Since operator cannot generate texture arrays as a part of the main package,
        /// a script must post process the addon_texture package and return texture_array which
        /// will be a part of the overall package.
        /// </summary>
        /// <value>The path to texture array package.</value>
        public static String PathToTextureArrayPackage
        {
            get
            {
                return String.Format("{0}/{1}",
                    PathToAssetsCache, AssetQualityLogic.TextureArrayPackageName);
            }
        }

        public static String MainPackageName
        {
            get
            {
                return "main";
            }
        }

        public static String TextureArrayPackageName
        {
            get
            {
                return "addon_texture";
            }
        }

        public static String TextureArrayAssetName
        {
            get
            {
                return "texture_array";
            }
        }

        public static String PatchedMainPackageName
        {
            get
            {
                // For an asset version of 12 this gives main_12.
                return AssetQualityLogic.MainPackageName +
                    "_" + AssetQualityLogic.CurrentAssetsVersion;
            }
        }

        public static AssetVersion CurrentAnchorAssetsVersion
        {
            get
            {
                // Resources.Load takes a name without extension, so the editor file path is cut
                // down to anchor-asset-version before loading.
                var versionName = Path.GetFileNameWithoutExtension(PathToEditorAnchorAssetVersionFile);
                TextAsset assetVersion = Resources.Load(versionName) as TextAsset;
                AssetVersion curVersion = null;
                // A missing resource gives null here rather than an exception; content that is
                // present must parse as AssetVersion XML, or GetAssetVersionFromContent throws.
                if (assetVersion != null)
                {
                    curVersion = AssetVersionHandler.GetAssetVersionFromContent(assetVersion.text);
                }
                return curVersion;
            }
            set
            {
                // Serializes the value as XML into the file under Assets/Resources whose name the
                // getter loads.
                AssetVersionHandler.WriteAssetVersion(value,
                                        PathToEditorAnchorAssetVersionFile);
            }
        }

        public static string CurrentAssetsVersion
        {
            get
            {
                // Loaded once, then served from the cache, so a later change to the resource is
                // not seen while the cached value is kept.
                if (_currentAssetsVersion == null)
                {
                    var versionName = Path.GetFileNameWithoutExtension(PathToEditorAssetVersionFile);
                    TextAsset assetVersion = Resources.Load(versionName) as TextAsset;
                    if (assetVersion == null)
                    {
                        throw new System.InvalidOperationException("Cannot get asset version");
                    }
                    // Only line-feed characters are removed, so text ending in a newline becomes a
                    // bare version string for use in names and paths.
                    _currentAssetsVersion = assetVersion.text.Replace("\n", string.Empty);
                }

                return _currentAssetsVersion;
            }
        }

        public static string PathToEditorAnchorAssetVersionFile
        {
            get
            {
                return AssetQualityLogic.PathToEditorResourcesFolder + "/anchor-asset-version.txt";
            }
        }

        public static string PathToEditorAssetVersionFile
        {
            get
            {
                return AssetQualityLogic.PathToEditorResourcesFolder + "/asset-version.txt";
            }
        }

        public static string PathToEditorResourcesFolder
        {
            get
            {
                return "Assets/Resources";
            }
        }

        public static String LocalAssetsVersion
        {
            get
            {
                var assetInfo = ParseVersionFile();

                if (assetInfo == null)
                {
                    // No version file
                    return string.Empty;
                }

                // Throws KeyNotFoundException if the file exists but has no version line.
                return assetInfo["version"];
            }
        }

        public static string GetPathToAssetBundleRoot(string assetVersion)
        {
            // Relative path, not under the cache folder: version 12 gives AssetBundles/12.
            var pathToBundleQualityRoot = string.Format("{0}/{1}",
                PackageFolderName,
                assetVersion);


            return pathToBundleQualityRoot;
        }

        public static string GetPathToBundleQualityRoot(string assetVersion, AssetQuality assetQuality)
        {
            // The enum is formatted by its name, so version 12 with AssetQuality.High gives
            // AssetBundles/12/High.
            var pathToBundleQualityRoot = string.Format("{0}/{1}",
                GetPathToAssetBundleRoot(assetVersion),
                assetQuality);


            return pathToBundleQualityRoot;
        }

        /// <summary>
        /// Appends the main package name, for example AssetBundles/12/High/main.
        /// </summary>
        public static string GetPathToBundleQualityPackage(string assetVersion, AssetQuality assetQuality)
        {
            var pathToBundleQualityRoot = GetPathToBundleQualityRoot(assetVersion, assetQuality);

            var pathToBundlePackage = string.Format("{0}/{1}",
                pathToBundleQualityRoot,
                MainPackageName);

            return pathToBundlePackage;
        }

        /// <summary>
        /// Same root as the package path but ending in patch, for example
        /// AssetBundles/12/Low/patch.
        /// </summary>
        public static string GetPathToBundleQualityPatch(string assetVersion, AssetQuality assetQuality)
        {
            var pathToBundleQualityRoot = GetPathToBundleQualityRoot(assetVersion, assetQuality);

            var pathToBundlePackage = string.Format("{0}/{1}",
                pathToBundleQualityRoot,
                PatchFileName);

            return pathToBundlePackage;
        }

        /// <summary>
        /// The Current variants pass in CurrentAssetsVersion and so throw when the version resource
        /// is missing.
        /// </summary>
        public static string GetPathToCurrentEditorBundleRoot()
        {
            var pathToBundleQualityRoot = GetPathToAssetBundleRoot(CurrentAssetsVersion);

            return pathToBundleQualityRoot;
        }

        public static string GetPathToCurrentBundleQualityRoot(AssetQuality assetQuality)
        {
            var pathToBundleQualityRoot = GetPathToBundleQualityRoot(CurrentAssetsVersion, assetQuality);

            return pathToBundleQualityRoot;
        }

        public static string GetPathToCurrentBundleQualityPackage(AssetQuality assetQuality)
        {
            return GetPathToBundleQualityPackage(CurrentAssetsVersion, assetQuality);
        }

        public static String MainSceneName
        {
            get
            {
                return "_MergeScene";
            }
        }

        public static String StartSceneName
        {
            get
            {
                return "_SolarStart_MergeScene";
            }
        }

        /// <summary>
        /// Returns the version file's entries without the version line; it expects the file to
        /// exist, because ParseVersionFile returns null when it does not.
        /// </summary>
        public static Dictionary<string, string> GetCurrentAssets()
        {
            var assetInfo = ParseVersionFile();

            assetInfo.Remove("version");

            return assetInfo;
        }

        private static Dictionary<string, string> ParseVersionFile()
        {
            if (!File.Exists(PathToAssetsVersionFile))
            {
                // No existing versionfile, no assets given with the current installation
                return null;
            }

            // Split current assets by lines
            string[] availableAssets = File.ReadAllLines(PathToAssetsVersionFile);

            var assetInfo = new Dictionary<string, string>();
            foreach (var line in availableAssets)
            {
                // Splits at every '|' and uses only the first two pieces, so a|b|c gives key a and
                // value b. A line without '|', including an empty line, makes pair[1] throw
                // IndexOutOfRangeException, and a repeated key makes Add throw ArgumentException.
                var pair = line.Split('|');
                assetInfo.Add(pair[0], pair[1]);
            }

            return assetInfo;
        }

        public static void WriteVersionFile(Dictionary<string, string> assetInfo)
        {
            if (File.Exists(PathToAssetsVersionFile))
            {
                // Clear versionfile content or write option will be affected, ie. merge
                File.Delete(PathToAssetsVersionFile);
            }
            else
            {
                // Existing Asset directory but no versionfile specifying the version
                Directory.CreateDirectory(Path.GetDirectoryName(PathToAssetsCache));
            }

            // The version entry stays in the caller's dictionary only while the lines are built,
            // so the dictionary comes back unchanged. If it already holds a version key, Add
            // throws ArgumentException and no new file is written.
            assetInfo.Add("version", CurrentAssetsVersion);

            var availableAssets = assetInfo.Select(line => line.Key + "|" + line.Value).ToArray();

            assetInfo.Remove("version");
            // Write to asset path
            File.WriteAllLines(PathToAssetsVersionFile, availableAssets);
        }

        /// <summary>
        /// Only the first non-null value is kept; a null argument leaves the field unset, so a
        /// later call can still fill it.
        /// </summary>
        public static void InitSupportedGlExtensionsString(string supportedGlExtensionsString)
        {
            if (_supportedGlExtensionsString == null)
            {
                _supportedGlExtensionsString = supportedGlExtensionsString;
            }
        }

        /// <summary>
        /// True only when the extension string is set and contains the GL_OES_EGL_sync token. It is
        /// false before InitSupportedGlExtensionsString has run.
        /// </summary>
        static bool SupportCompressedTextureArray
        {
            get
            {
                if (!string.IsNullOrEmpty(_supportedGlExtensionsString))
                {
                    if (_supportedGlExtensionsString.Contains("GL_OES_EGL_sync"))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }

                return false;

            }
        }

        public static AssetQuality GetAssetQuality()
        {
            int systemMemorySizeOverhead = 0;

            //Adjust for base assets, which is not counted by Unitys System Memory
            systemMemorySizeOverhead += 1000;

            if (SupportCompressedTextureArray)
            {
                // With the 1000 MB overhead the test is memory above 1800 MB. A 2048 MB device at
                // 320 dpi gets High, the same device at 160 dpi gets Low, and a 1536 MB device
                // gets Low whatever its density.
                if (SystemInfo.systemMemorySize > 800 + systemMemorySizeOverhead)
                {
                    if (Screen.dpi > 200f)
                    {
                        return AssetQuality.High;
                    }
                    else
                    {
                        return AssetQuality.Low;
                    }

                }
                else if (SystemInfo.systemMemorySize > 300 + systemMemorySizeOverhead)
                {
                    return AssetQuality.Low;
                }
                else
                {
                    return AssetQuality.Low;
                }
            }
            else
            {
                // Without that extension every device gets FallBack, regardless of memory.
                return AssetQuality.FallBack;
            }

        }

        /// <summary>
        /// Starts git in the given folder with the given arguments and returns the first line of
        /// its standard output, or null if there is none.
        /// </summary>
        public static string GetBranchRevision(string command, string path)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("git");
            startInfo.UseShellExecute = false;
            startInfo.WorkingDirectory = path;
            startInfo.RedirectStandardInput = true;

            startInfo.RedirectStandardOutput = true;

            startInfo.Arguments = command;

            Process startProcess = new Process();
            startProcess.StartInfo = startInfo;

            startProcess.Start();

            var revision = startProcess.StandardOutput.ReadLine();
            // git submodule foreach prints an Entering header before each submodule's output, so
            // that line is skipped and the first submodule's revision is returned.
            if (revision != null && revision.Contains("Entering"))
            {
                revision = startProcess.StandardOutput.ReadLine();
            }

            return revision;
        }

        /// <summary>
        /// Puts the short HEAD hash of the repository at path on the first line and the first
        /// submodule's short hash on a second line; with no submodule output, only the main hash is
        /// returned.
        /// </summary>
        public static string GetAssetRevision(string path)
        {
            string assetRevision = GetBranchRevision("rev-parse --short HEAD", path);
            string subRevision = GetBranchRevision("submodule foreach git rev-parse --short HEAD", path);

            string rev = assetRevision + (string.IsNullOrEmpty(subRevision) ? string.Empty : "\n" + subRevision);
            return rev;
        }

        /// <summary>
        /// Cache for CurrentAssetsVersion; null means not loaded yet.
        /// </summary>
        private static string _currentAssetsVersion = null;
        /// <summary>
        /// Set through InitSupportedGlExtensionsString and read by SupportCompressedTextureArray.
        /// </summary>
        private static string _supportedGlExtensionsString = null;
    }
}
