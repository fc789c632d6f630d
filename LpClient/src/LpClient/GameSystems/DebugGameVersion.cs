/*
 * Shows a build number made of the git commit counts of the client repository and the common
 * package. StoreGameVersion counts commits with git and writes each number to a text file under
 * Assets/Resources/GameVersion. At runtime, Start reads those files back through Resources, and
 * OnGUI draws both numbers in the bottom-right corner.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Diagnostics;

namespace LpClient.GameSystems
{
    using GUI = UnityEngine.GUI;

    public class DebugGameVersion : MonoBehaviour
    {
        public enum RepositoryType
        {
            Client = 0,
            Common
        }

        /// <summary>
        /// These stay 0 when a stored file is missing or does not parse.
        /// </summary>
        private int _clientVersion = 0;
        private int _commonVersion = 0;

        public static String ClientPath = System.Environment.CurrentDirectory;
        public static String CommonPath = System.Environment.CurrentDirectory + "\\Assets\\UnityPackages\\lastplanets-common";

        void Start()
        {
            _clientVersion = LoadStoredGameVersion(RepositoryType.Client);
            _commonVersion = LoadStoredGameVersion(RepositoryType.Common);
        }

        void OnGUI()
        {
            var style = new GUIStyle();

            style.fontSize = 35;
            style.fontStyle = FontStyle.Normal;
            style.normal.textColor = Color.white;
            style.alignment = TextAnchor.LowerRight;

            var pos = Vector2.zero;
            var size = 200;
            var margin = 200;

            // On a 1920x1080 screen this gives a 200 by 200 rectangle at (1720, 880), and the
            // lower-right alignment pushes the label into the corner.
            pos = new Vector2(Screen.width - size, Screen.height - margin);
            UnityEngine.GUI.Label(new Rect(pos.x, pos.y, size, margin), "Client:" + _clientVersion + ", Common:" + _commonVersion, style);
        }

        public static int GetGameVersion(string path)
        {
            int repoCount = 0;

            var info = new ProcessStartInfo("git");
            info.UseShellExecute = false;

            info.WorkingDirectory = path;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;

            // rev-list HEAD prints one hash per line for every commit reachable from HEAD, so the
            // line count is the commit count.
            info.Arguments = "rev-list HEAD";

            var p = new Process();
            p.StartInfo = info;
            var result = p.Start();

            System.Console.WriteLine("======process run result: " + result);

            List<String> r = new List<String>();

            // Reading all output before WaitForExit keeps the child process from blocking on a
            // full output pipe.
            String ss = p.StandardOutput.ReadLine();
            while (ss != null)
            {
                r.Add(ss);
                ss = p.StandardOutput.ReadLine();
            }

            repoCount = r.Count;

            p.WaitForExit();

            return repoCount;
        }

        public static void StoreGameVersion(RepositoryType type)
        {
            string path = string.Empty;

            if (type == RepositoryType.Client)
            {
                path = ClientPath;
            }
            else if (type == RepositoryType.Common)
            {
                path = CommonPath;
            }

            var version = GetGameVersion(path);

            // The file name uses the enum name, as in Client.txt, and FileMode.Create overwrites
            // any previous file.
            var filePath = "Assets/Resources/GameVersion/" + type + ".txt";

            using (var fileStream = new FileStream(filePath, FileMode.Create))
            using (var fileWriter = new StreamWriter(fileStream))
            {
                fileWriter.Write(version);
            }
        }

        public static int LoadStoredGameVersion(RepositoryType type)
        {
            var storedVersion = 0;

            // Resources paths are relative to a Resources folder and omit the extension, so this
            // loads the file StoreGameVersion wrote.
            string path = "GameVersion/" + type;
            TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                using (var stringReader = new StringReader(asset.ToString()))
                {
                    var containt = stringReader.ReadLine();
                    // Only the first line is parsed; TryParse leaves 0 when the text is not a
                    // number.
                    int.TryParse(containt, out storedVersion);
                }
            }

            return storedVersion;
        }
    }
}
