/*
 * Bootstraps an attack scene for debugging. Start instantiates the AttackScene prefab under this
 * object, sets its GameMode and starts the game; the callback given to StartGame subscribes to
 * ConfigurationLoader.OnConfigLoaded, and on success the layout XML files in the Bots and Overseer
 * development folders are deserialized and placed ahead of the configured bots layouts.
 * LayoutToLoad is then looked up by file name and its HumanId written into the debug UI's layout
 * input. End destroys the scene, and OnApplicationQuit stops its VCR.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Combat;
using Common.Constants;
using IxneBex.Logging.Common;
using LpClient.Combat.UI;
using LpClient.GameEvents;
using LpClient.Logging;
using LpClient.Network;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.DebugAndTest
{
    public class StartAttackTest : MonoBehaviour
    {
        public string LayoutToLoad;

        public GameObject AttackScene;
        private GameObject _attackScene;

        public GameMode GameMode;

        public static StartAttackTest Instance { get; private set; }

        private AttackScene _attackState;

        private void Awake()
        {
            Instance = this;
            LogManager.SetLoggerFactory(new UnityLoggerFactory());
        }

        private void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            ClientCache.Reset();

            _attackScene = (GameObject)Instantiate(AttackScene);
            _attackScene.transform.parent = transform;
            _attackState = _attackScene.GetComponent<AttackScene>();
            _attackState.GameMode = GameMode;
            _attackState.StartGame(() =>
                                   {
                                       // The config handler is attached only when StartGame
                                       // invokes this callback; a config load that finished before
                                       // then is not seen by it.
                                       ConfigurationLoader.Instance.OnConfigLoaded += success =>
                                                                                      {
                                                                                          if (success)
                                                                                          {
                                                                                              LoadAllDevelopingBotsLayoutConstants();
                                                                                              // Layouts are imported first, so when the input is
                                                                                              // filled the matching entry is already in Conf.
                                                                                              LoadLayoutIdForLayoutFile(LayoutToLoad);
                                                                                          }
                                                                                      };
                                   }
            );
        }

        private void LoadLayoutIdForLayoutFile(string layoutToLoad)
        {
            var path = Application.dataPath + "/__Scenes/Dev/layoutEditing/layoutFiles/Bots/" + layoutToLoad + ".xml";
            // The Bots folder takes precedence: Overseer is tried only when Bots has no valid
            // layout with that name.
            if (!SetLayoutIdFromLayoutFile(path))
            {
                var path2 = Application.dataPath + "/__Scenes/Dev/layoutEditing/layoutFiles/Overseer/" + layoutToLoad + ".xml";
                SetLayoutIdFromLayoutFile(path2);
            }
        }

        private bool SetLayoutIdFromLayoutFile(string pathToLayout)
        {
            var serializer = new XmlSerializer(typeof(BotsLayoutConstant));
            var botsLayout = GetBotsLayout(serializer, pathToLayout);
            if (botsLayout != null)
            {
                CombatUiManager.Instance.CombatDebugUi.LayoutIdInput.value = botsLayout.Layout.HumanId;
                return true;
            }

            return false;
        }

        private void LoadAllDevelopingBotsLayoutConstants()
        {
            var path = Application.dataPath + "/__Scenes/Dev/layoutEditing/layoutFiles/Bots/";
            ImportBotsLayoutConstants(path);
            var path2 = Application.dataPath + "/__Scenes/Dev/layoutEditing/layoutFiles/Overseer/";
            ImportBotsLayoutConstants(path2);
        }

        private void ImportBotsLayoutConstants(string pathToBotsLayouts)
        {
            var directory = new DirectoryInfo(pathToBotsLayouts);
            // GetFiles lists this folder only, not subfolders, and throws if the folder does not
            // exist.
            var files = directory.GetFiles();
            var serializer = new XmlSerializer(typeof(BotsLayoutConstant));
            var botsLayouts = new List<BotsLayoutConstant>();
            foreach (var file in files)
            {
                // The extension match is exact and case-sensitive, so a file named Base.XML is
                // skipped.
                if (file.Extension.Equals(".xml"))
                {
                    var botsLayout = GetBotsLayout(serializer, file.FullName);
                    if (botsLayout != null)
                    {
                        botsLayouts.Add(botsLayout);
                    }
                }
            }

            // Files go first and configured layouts after, so a First lookup by Id or HumanId
            // finds a file's layout before a configured one with the same id; importing again adds
            // the files once more.
            botsLayouts.AddRange(Conf.Instance.BotsConstant.BotsLayouts);
            Conf.Instance.BotsConstant.BotsLayouts = botsLayouts.ToArray();
        }

        private BotsLayoutConstant GetBotsLayout(XmlSerializer serializer, string botsLayoutFile)
        {
            // A missing file gives null instead of an exception; the FileStream is opened outside
            // the try, so an error opening an existing file still propagates.
            if (!File.Exists(botsLayoutFile))
            {
                return null;
            }

            var file = new FileStream(botsLayoutFile, FileMode.Open);
            try
            {
                var botsLayout = serializer.Deserialize(file);
                // Returned only when it deserializes as BotsLayoutConstant with non-null Layout,
                // Id and HumanId; anything else, including a deserialization exception, falls
                // through to null.
                if (botsLayout is BotsLayoutConstant
                    && ((BotsLayoutConstant)botsLayout).Layout != null
                    && ((BotsLayoutConstant)botsLayout).Layout.Id != null
                    && ((BotsLayoutConstant)botsLayout).Layout.HumanId != null
                   )
                {
                    file.Close();
                    return ((BotsLayoutConstant)botsLayout);
                }
            }
            catch (System.Exception)
            {
            }

            file.Close();
            return null;
        }

        private void OnApplicationQuit()
        {
            if (_attackState != null)
            {
                _attackState.StopVcr();
            }
        }

        public void End()
        {
            // Once cleared, OnApplicationQuit skips StopVcr for this scene.
            _attackState = null;
            Destroy(_attackScene);
        }
    }
}
