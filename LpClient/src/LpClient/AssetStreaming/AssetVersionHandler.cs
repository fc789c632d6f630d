/*
 * Converts AssetVersion objects to and from XML with XmlSerializer. Reading accepts either a
 * string or a file path and throws InvalidOperationException on null or empty content. Writing
 * serializes to a string and then replaces the target file.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace LpClient.AssetStreaming
{
    public class AssetVersionHandler 
    {

        public static AssetVersion GetAssetVersionFromContent(string assetVersionContent)
        {
            if (!string.IsNullOrEmpty(assetVersionContent))
            {
                var serializer = new XmlSerializer(typeof(AssetVersion));
                object result;

                var settings = new XmlReaderSettings();
                // DTDs are rejected and no resolver is set, so input containing a DTD makes the
                // XmlReader throw XmlException.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;

                using (TextReader reader = new StringReader(assetVersionContent))
                using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                {
                    result = serializer.Deserialize(xmlReader);
                }
                var versionInfo = result as AssetVersion;
                if (versionInfo == null)
                {
                    throw new System.InvalidOperationException("Invalid format. Cannot load asset version");
                }
                return versionInfo;
            }
            throw new System.InvalidOperationException("Null or empty content. Cannot load asset version");
        }

        public static AssetVersion GetAssetVersion(string assetVersionPath)
        {
            string assetVersionContent = File.ReadAllText(assetVersionPath);
            return GetAssetVersionFromContent(assetVersionContent);
           
        }

        /// <summary>
        /// File.WriteAllText creates or overwrites the file, but the folder must already exist.
        /// </summary>
        public static void WriteAssetVersion(AssetVersion assetVersion, string assetVersionPath)
        {
            var serializer = new XmlSerializer(typeof(AssetVersion));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, assetVersion);
                string content = writer.ToString();
                File.WriteAllText(assetVersionPath, content);
            }

        }
    }
}
