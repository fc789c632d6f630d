using System.Collections.Generic;
using System.Linq;
using LpClient.GameState;
using LpClient.UIRevamped;
using LpClient.UIRevamped.UiSpawner;
using UnityEngine;

namespace Example
{
    // "_MergeScene"'s managers shared by every state: the UI root and its spawner with the UI prefabs,
    // popups, toasts, synchronous requests' overlay, audio, the map's build mode, touch input, the
    // begin-loading splash.
    public static partial class ExampleStart
    {
        // The UI prefabs that the scene's UiSpawner holds (its inspector array): each area adds the
        // windows its jobs spawn (UiSpawner.Spawn<T> finds them by their displayer's type); the spawner
        // reads them at its Start, after every area's objects are built.
        public static readonly List<GameObject> UiPrefabs = new List<GameObject>();

        static partial void BuildSharedManagers(GameStateManager manager)
        {
            var spawner = new GameObject("UiSpawner").AddComponent<UiSpawner>();
            spawner.UiCleanUpIntervalSeconds = 60f;
            spawner.UiMaxLifeSpanSeconds = 60f;
            spawner.UiPrefabs = new GameObject[0];
            var uiRoot = new GameObject("UIRoot");
            uiRoot.AddComponent<UIRoot>();
            uiRoot.AddComponent<RegisterRootWithUiSpawner>();

            var popups = new GameObject("PopupSpawner").AddComponent<PopupSpawner>();
            popups.GenericPopupOneButton = Popup<GenericPopupOneButton>("GenericPopupOneButton").gameObject;
            var twoButtons = Popup<GenericPopupTwoButton>("GenericPopupTwoButton");
            twoButtons.CancelButton = Child(twoButtons.gameObject, "CancelButton").AddComponent<UIButton>();
            twoButtons.CancelButtonLabel = Child(twoButtons.CancelButton.gameObject, "Label").AddComponent<UILabel>();
            // Relics: the cancel button closes the popup.
            twoButtons.CancelButton.onClick.Add(new EventDelegate(twoButtons.DestroyPopup));
            popups.GenericPopupTwoButton = twoButtons.gameObject;
            popups.ConnectionRetryPopup = Popup<GenericPopupOneButton>("ConnectionRetryPopup").gameObject;

            var toasterObject = new GameObject("Toaster");
            var toastMessages = toasterObject.AddComponent<LpClient.GUI.ErrorMessage.ToastMessageUi>();
            toastMessages.OffsetRatioToUiRootHeight = 10f;
            toastMessages.ErrorMessage = (GameObject)Resources.Load("Prefabs/UI/ErrorMessage");
            toastMessages.ErrorMessage.AddComponent<UILabel>();
            toastMessages.ErrorMessage.AddComponent<LpClient.GUI.ErrorMessage.ErrorMessage>();
            var toaster = toasterObject.AddComponent<LpClient.GUI.Toast.Toaster>();
            toaster.ToastPrefab = (GameObject)Resources.Load("Prefabs/UI/ToastNotification");
            toaster.ToastWorldSpacePrefab = (GameObject)Resources.Load("Prefabs/UI/ToastWorldSpace");

            // The overlay that a synchronous request shows until its answer arrives.
            var synchronousLoading = (GameObject)Resources.Load("Prefabs/UI/SynchronousLoadingContainer");
            synchronousLoading.AddComponent<LpClient.LoadScene.SynchronousLoadingDisplayer>().LoadingIconContainer = Child(synchronousLoading, "LoadingIcon");
            UiPrefabs.Add(synchronousLoading);
            new GameObject("SynchronousMessageHandler").AddComponent<LpClient.LoadScene.SynchronousMessageHandler>().LoadingContainerPrefab = synchronousLoading;

            // Music and sounds: a blank clip for each sound and each music, the music's source.
            var audioObject = new GameObject("AudioManager");
            audioObject.SetActive(false);
            var audio = audioObject.AddComponent<LpClient.Audio.AudioManager>();
            audio.Sounds = ((LpClient.Audio.SoundName[])System.Enum.GetValues(typeof(LpClient.Audio.SoundName)))
                .Select(sound => new LpClient.Audio.SoundPlayer { Type = sound, Audio = new AudioClip { name = sound.ToString() } }).ToArray();
            audio.Musics = ((LpClient.Audio.MusicName[])System.Enum.GetValues(typeof(LpClient.Audio.MusicName)))
                .Select(music => new LpClient.Audio.MusicPlayer { Type = music, Audio = new AudioClip { name = music.ToString() } }).ToArray();
            audio.MusicAudioSource = Child(audioObject, "MusicAudioSource").AddComponent<AudioSource>();
            audioObject.SetActive(true);

            // The galaxy map's alliance station build mode with its buttons.
            var buildModeObject = new GameObject("MapAllianceBuildModeManager");
            buildModeObject.SetActive(false);
            // Beside the map's home button, which it hides while building (the planet's move).
            buildModeObject.transform.SetParent(manager.GalaxyMapStateController.GetComponent<LpClient.GameState.GalaxyMapState.GalaxyMapStateController>().UiContainer.transform);
            var buildMode = buildModeObject.AddComponent<LpClient.GalaxyMap.Manager.MapAllianceBuildModeManager>();
            buildMode.BuildModeDisplay = Child(buildModeObject, "BuildModeDisplay").transform;
            buildMode.BuildStationButton = Child(buildModeObject, "BuildStationButton").AddComponent<UIButton>();
            buildMode.StationBuildConfirmButton = Child(buildModeObject, "StationBuildConfirmButton").AddComponent<UIButton>();
            buildMode.StationBuildCancelButton = Child(buildModeObject, "StationBuildCancelButton").AddComponent<UIButton>();
            buildMode.StartBuildModeButton = Child(buildModeObject, "StartBuildModeButton").AddComponent<UIButton>();
            buildMode.ExitBuildModeButton = Child(buildModeObject, "ExitBuildModeButton").AddComponent<UIButton>();
            buildMode.InvalidStationPlacementColor = Color.red;
            // Hidden until the build mode starts, its start button until the alliance's members show a builder.
            buildMode.BuildModeDisplay.gameObject.SetActive(false);
            buildMode.StartBuildModeButton.gameObject.SetActive(false);
            // Its start and exit buttons enter and leave the build mode; the confirm and cancel
            // buttons stand in the display's confirmer, which shows them while a station is placed
            // (following it).
            buildMode.StartBuildModeButton.onClick.Add(new EventDelegate(buildMode.RegisterBuildMode));
            buildMode.ExitBuildModeButton.onClick.Add(new EventDelegate(buildMode.UnregisterBuildMode));
            var confirmer = Child(buildMode.BuildModeDisplay.gameObject, "BuildConfirmer");
            confirmer.AddComponent<LpClient.NewInputSystem.InputProcessingWrapper.UI.UIBuildingFollowing>();
            confirmer.AddComponent<LpClient.GalaxyMap.UI.MapBuildConfirmer>();
            buildMode.StationBuildConfirmButton.transform.SetParent(confirmer.transform);
            buildMode.StationBuildCancelButton.transform.SetParent(confirmer.transform);
            buildModeObject.SetActive(true);

            // Touch input, handed to the scene's gesture wrapper; world positions on the default layer.
            var input = new GameObject("NewInputController").AddComponent<LpClient.NewInputSystem.NewInputController>();
            input.wrappers = Object.FindObjectsOfType<LpClient.NewInputSystem.InputProcessingWrapper.BaseInputProcessingWrapper>();
            input.worldCoordLayer = new LpClient.Utility.UnityDataClasses.UnityLayer();

            // The startup splash, removed by the loading manager when the first loading ends.
            var splash = new GameObject("BeginLoadingContainer");
            splash.tag = "LoadingContainer";
            Child(splash, "Splash").AddComponent<UI2DSprite>();
        }

        // A one-button popup prefab: title, message, accept button with its label, closing overlay.
        static T Popup<T>(string name) where T : GenericPopupOneButton
        {
            var prefab = (GameObject)Resources.Load("Prefabs/UI/" + name);
            var popup = prefab.AddComponent<T>();
            popup.TitleLabel = Child(prefab, "Title").AddComponent<UILabel>();
            popup.MessageLabel = Child(prefab, "Message").AddComponent<UILabel>();
            popup.AcceptButton = Child(prefab, "AcceptButton").AddComponent<UIButton>();
            popup.AcceptButtonLabel = Child(popup.AcceptButton.gameObject, "Label").AddComponent<UILabel>();
            // The accept button closes the popup too, as the cancel button does (an accepted popup
            // stayed up with its accept action beside the next one).
            popup.AcceptButton.onClick.Add(new EventDelegate(popup.DestroyPopup));
            popup.ClosingOverlay = Child(prefab, "ClosingOverlay").transform;
            return popup;
        }

        // After every area's objects: the spawner takes the UI prefabs they added.
        static void FinishSharedManagers()
        {
            Object.FindObjectOfType<UiSpawner>().UiPrefabs = UiPrefabs.ToArray();
        }
    }
}
