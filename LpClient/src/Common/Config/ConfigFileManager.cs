/*
 * Builds, stores and loads the XML Configuration. CombineFiles merges the top-level children of
 * every *.xml file in a folder under one Configuration root, saves the result as
 * combined_config.xml and then writes a gzip copy of it. ReadConfig and ReadCompressedConfig
 * deserialize those two files back into a Configuration, and Write serializes an object to
 * sample_config.xml. The methods are static and share no state. Write appends its file name
 * straight onto path, while the read and combine methods insert a backslash first.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Assets.UnityPackages.Common.Utilities;
using Common.Constants;
using IxneBex.Logging.Common;

namespace Common.Config
{
    /// <summary>
    /// This class is used to store or load config files.
    /// 
    /// </summary>
    public class ConfigFileManager
    {
        protected static readonly ILogger Log = LogManager.GetCurrentClassLogger();

        
        public static void WriteConfig(Configuration sampleConfig, string path)
        {
            Write(sampleConfig, path);
        }

        public static void Write<T>(T value, string path)
        {
            var ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding its
            // xsi and xsd namespace declarations to the root element.
            ns.Add(string.Empty, string.Empty);

            var serializer = new XmlSerializer(value.GetType());

            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true
            };

            // FileMode.Create replaces any existing file. Because no separator is added, a path of
            // out\ gives out\sample_config.xml, while out gives outsample_config.xml.
            using (var file = new FileStream(path + "sample_config.xml", FileMode.Create))
            {
                using (var writer = XmlWriter.Create(file, settings))
                {
                    serializer.Serialize(writer, value, ns);
                }
            }
        }

        public static Configuration ReadConfig (string path)
        {
            var serializer = new XmlSerializer(typeof (Configuration));

            var file = new FileStream(path+ "\\combined_config.xml", FileMode.Open);

            using (var reader = new StreamReader(file))
            using (var stringReader = new StringReader(reader.ReadToEnd()))
            {
                var deserializetial = serializer.Deserialize(stringReader);

                return deserializetial as Configuration;
            }
        }

        public static Configuration ReadCompressedConfig(string path)
        {
            var serializer = new XmlSerializer(typeof(Configuration));

            var file = new FileStream(path + "\\combined_config.gz", FileMode.Open);

            using (var memory = new MemoryStream())
            {
                // The whole gzip file is copied into memory because GzipCompressor.Decompress
                // works on one byte array. The decompressed bytes are then read as text and
                // deserialized.
                file.CopyTo(memory);
                using (var decompressed = new MemoryStream(GzipCompressor.Decompress(memory.ToArray())))
                using (var reader = new StreamReader(decompressed))
                using (var stringReader = new StringReader(reader.ReadToEnd()))
                {
                    var deserializetial = serializer.Deserialize(stringReader);

                    return deserializetial as Configuration;
                }

            }
        }

        public static void CombineFiles(string sourcePath, string destinationPath)
        {
            var paths = Directory.GetFiles(sourcePath, "*.xml");
            var configFromFiles = new System.Collections.Generic.List<XElement>();
            foreach (var p in paths)
            {
                var doc = XDocument.Load(p);

                doc.DescendantNodes().OfType<XComment>().Remove();

                if (doc.Root != null)
                    configFromFiles.AddRange(doc.Root.Elements());
                else
                    System.Console.WriteLine("No root element was found, check the xml file "+p);
            }

            // Only each root's children are kept, so the source root names are lost. For example,
            // two files with three top-level elements each give one Configuration with six
            // children, in GetFiles order.
            var rootElement = new XElement("Configuration", configFromFiles);

            var finalDoc = new XDocument(rootElement);

            ForceTags(finalDoc);

            finalDoc.Save(destinationPath+ "\\combined_config.xml");

            // Compression reads the saved file back from disk, so it has to follow the Save. If
            // destinationPath equals sourcePath, a rerun also merges combined_config.xml, because
            // it matches *.xml.
            CompressConfig(destinationPath + "\\combined_config.xml", destinationPath + "\\combined_config.gz");

            
        }

        private static void ForceTags(XDocument document)
        {
            // Empty elements such as <A /> are given an empty string value, so the saved file
            // writes them as <A></A>.
            var descendants = document.DescendantNodes().OfType<XElement>().Where(x => x.IsEmpty);
            foreach (var element in descendants)
            {
                element.Value = string.Empty;
            }
        }

        public static void CompressConfig(string input, string output)
        {
            var bytes = File.ReadAllBytes(input);
            using (var stream = new FileStream(output, FileMode.Create))
            using (var gzip = new Unity.IO.Compression.GZipStream(stream, Unity.IO.Compression.CompressionMode.Compress, false))
            {
                gzip.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
