/*
 * Loads a TextAsset from Resources as raw bytes, and saves bytes to a file under Assets/Resources
 * relative to the working directory.
 */
using System.IO;
using Combat;
using UnityEngine;

namespace LpClient.Utility
{
    public class UnityResourceLoader : IResourceLoader
    {
        /// <summary>
        /// Copies the asset's bytes out through a MemoryStream and BinaryReader, reading the whole
        /// stream length.
        /// </summary>
        public byte[] Load(string path)
        {
            var textAsset = Resources.Load<TextAsset>(path);

            Stream ms = new MemoryStream(textAsset.bytes);
            BinaryReader br = new BinaryReader(ms);
            return br.ReadBytes((int)ms.Length);
        }

        public void Save(string path, byte[] data)
        {
            // FileMode.Create overwrites any existing file at that path.
            using (FileStream file = new FileStream("Assets/Resources/" + path, FileMode.Create, FileAccess.Write))
            {
                file.Write(data, 0, data.Length);
            }
        }
    }
}
