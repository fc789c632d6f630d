using Assets.UnityPackages.Common.Utilities;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;

/// <summary>
/// Configuration
/// </summary>
namespace Common.Constants
{
	/// <summary>
	/// Static holder for the one active Configuration; every reader goes through Instance, so
	/// replacing it swaps the whole configuration at once.
	/// </summary>
	public class Conf
	{
		private static Configuration configuration;
        
        public Conf()
        {
        }

		/// <summary>
		/// Get current configuration (read only)
		/// </summary>
		/// <value>The configuration</value>
		/// <exception cref="System.Exception">Thrown when configuration file has not been loaded</exception>
		public static Configuration Instance {
			// Fails loudly instead of returning null, so callers must load a configuration first
			// or check IsConfigLoaded.
			get {
				if (configuration == null) {
					throw new Exception ("Configuration file not loaded");
				}
				return configuration;
			}
		}

        /// <summary>Whether a configuration has been loaded</summary>
        public static bool IsConfigLoaded
        {
            get
            {
                return configuration != null;
            }
        }

        /// <summary>Overrides current configuration file</summary>
        /// <param name="compressedXml">Gzip compressed XML of a new configuration file</param>
		public static void SetConfiguration (byte[] compressedXml)
		{
			// The serializer reads public read-write properties only, which is why Configuration
			// keeps every field settable.
			XmlSerializer serializer = new XmlSerializer (typeof(Configuration));
			object xmlObj;
			byte[] decomppressedxml = GzipCompressor.Decompress (compressedXml);
			string config = Encoding.UTF8.GetString (decomppressedxml);
			// Deserializes from a fresh decompressed stream; the string decoded above plays no
			// part in the result.
			using (var stream = GzipCompressor.DecompressToStream(compressedXml))
			using (var reader = XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null })) {
                xmlObj = serializer.Deserialize(reader);
			}
			// If the root element is not a Configuration, the cast gives null and Instance will
			// throw afterwards.
			configuration = xmlObj as Configuration;
		}

        /// <summary>
        /// Unity coroutine that parses on a worker thread and polls once per frame, so onDone runs
        /// on the main thread.
        /// </summary>
        public static System.Collections.IEnumerator SetConfigurationAsync(byte[] compressedXml, Action onDone)
        {
            bool done = false;
            Exception error = null;
            var worker = new System.Threading.Thread(() =>
            {
                // If parsing throws here, the error is kept and rethrown on the main thread once
                // the worker finishes, and onDone does not run.
                try
                {
                    SetConfiguration(compressedXml);
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    done = true;
                }
            });
            worker.Start();
            while (!done)
                yield return null;
            if (error != null)
                throw new Exception("Configuration could not be loaded", error);
            onDone();
        }

		/// <summary>Overrides current configuration file</summary>
		/// <param name="c">Configuration object</param>
		public static void SetConfiguration (Configuration c)
		{
            // Replaces the active configuration directly with no parsing; passing null makes
            // Instance throw again.
            configuration = c;
		}
	}
}
