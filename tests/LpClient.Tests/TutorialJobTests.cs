using System;
using System.Diagnostics;
using System.Linq;
using Common.Enum;
using Common.Tutorial;
using Example;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.GameState.GalaxyMapState;
using LpClient.Audio;
using LpClient.Localization;
using LpClient.Tutorial;
using LpClient.Tutorial.TutorialChecker;
using LpClient.Tutorial.TutorialModules;
using LpClient.UIRevamped.ActivityLog;
using UnityEngine;
using Xunit;

namespace LpClient.Tests
{
    // A new device's start, in its own process (one start a process): the example program run
    // with --new-device logs in anew, builds its tutorial map and follows the tutorial (see
    // ExampleStart.FollowTutorial).
    public class NewDeviceTutorialTests
    {
        [Fact]
        public void ANewDevicePlaysTheTutorialAndIsCreatedAsAPlayer()
        {
            var start = new ProcessStartInfo("dotnet", "Example.dll 900 --new-device")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var run = Process.Start(start))
            {
                var errors = run.StandardError.ReadToEndAsync();
                var output = run.StandardOutput.ReadToEnd();
                Assert.True(run.WaitForExit(240000), "the new device's run did not end");
                output += errors.Result;

                Assert.True(run.ExitCode == 0, output);
                Assert.Contains("GameServer: request CreateLogin", output);
                Assert.Contains("tutorial: Prologue waits at PrologueStep with Sini's message \"This is the galaxy. The Bots alliance holds our home.\", next checkpoint IntroducedBotsAlliance", output);
                Assert.Contains("tutorial: skipped on to the view, next checkpoint AttackedBotsLab", output);
                Assert.Contains("tutorial: the view of Bot level 1 loaded, its attack button \"Attack\" costing \"Free\", exceptions 0", output);
                Assert.Contains("tutorial: the attack on the first overseer began in mode TutorialFirstOverseer, its tutorial started, exceptions 0", output);
                // The attack's tutorial, each step's message as the player follows it, to its end.
                Assert.Contains("tutorial: the attack's step Deploy with Sini's message \"Tap the ring around the station to send in your troops.\"", output);
                foreach (var step in new[] { "Waypoint", "TapCollector", "TapTurret", "TapEmpModifier", "PlaceEmpModifier", "ExplainPower", "TapPlanet" })
                {
                    Assert.Contains("tutorial: the attack's step " + step + " with Sini's message", output);
                }
                Assert.Contains("tutorial: the attack's tutorial ended back on the map with AttackedBotsLab, next checkpoint ExplodedBotsLab, turret damage 10 again, exceptions 0", output);
                // Between the overseers: each tutorial waits for the player's taps and marks its
                // checkpoint on the device (the player is not created yet); where the tutorial has
                // no skip the skip button leaves it running.
                Assert.Contains("tutorial: ExplodingBotsAlliance in GalaxyMap with Sini's messages \"The Bots blew up their own lab. Go home before they come for you.\", checkpoint ExplodedBotsLab reached (saved on the device), next checkpoint BotsTookOver, exceptions 0", output);
                Assert.Contains("tutorial: ruins of 3 of the bots alliance's objects stand on the map", output);
                Assert.Contains("tutorial: BotsTakingOver in Build with Sini's messages \"The corruptors are here! Escape to the galaxy map.\", checkpoint BotsTookOver reached (saved on the device), next checkpoint ShowedGalaxy, exceptions 0", output);
                Assert.Contains("tutorial: the player left the bots alliance for area 101 of the third cluster, in its cache", output);
                Assert.Contains("tutorial: ShowGalaxy in GalaxyMap with Sini's messages \"This is the galaxy. A free planet waits for you beyond the Bots.\", checkpoint ShowedGalaxy reached (saved on the device), next checkpoint SettledOnNewPlanet, exceptions 0", output);
                Assert.Contains("tutorial: the skip button left SettleIn running in Build, next checkpoint SettledOnNewPlanet", output);
                Assert.Contains("tutorial: SettleIn in Build with Sini's messages \"Welcome to your new home, Commander.\", checkpoint SettledOnNewPlanet reached (saved on the device), next checkpoint TaughtBaseBuilding, exceptions 0", output);
                Assert.Contains("tutorial: the new station holds CommandCenter level 1", output);
                Assert.Contains("tutorial: TeachBaseBuilding in Build with Sini's messages \"Build your station up before the Bots find you.\", checkpoint TaughtBaseBuilding reached (saved on the device), next checkpoint BrowsedMapForSecondOverseer, exceptions 0", output);
                Assert.Contains("tutorial: BrowseMapForSecondOverseer in GalaxyMap with Sini's messages \"There is the second overseer. Take it down.\", checkpoint BrowsedMapForSecondOverseer reached (saved on the device), next checkpoint FinishedSecondOverseerAttack, exceptions 0", output);
                Assert.Contains("tutorial: the second overseer found in the player's cluster, where a Bot of level 2 stands", output);
                // The player trains units in the tutorial's portal and views the second overseer,
                // a scout drone of the tutorial's drone station going.
                Assert.Contains("tutorial: the player trained 2 units in the tutorial's portal, exceptions 0", output);
                Assert.Contains("tutorial: the view of the second overseer, Bot level 2, loaded, scout drones 30 then 29, exceptions 0", output);
                // The player attacks it and follows its tutorial: a tap on the ring, on the arrow's
                // turret, on the arrow's planet; the planet down, the overseer's chest comes up with
                // the tutorial's arrow on its redeem button, and the army wins the attack.
                Assert.Contains("tutorial: the attack on the second overseer began in mode TutorialSecondOverseer, exceptions 0", output);
                Assert.Contains("tutorial: the second overseer's attack step SecondOverseerDeploy with Sini's message \"Another overseer. Deploy your troops on the ring.\", its arrow at (25.5, 0.0)", output);
                Assert.Contains("tutorial: the second overseer's attack step SecondOverseerTapTurret with Sini's message \"\", its arrow at (20.0, 0.0)", output);
                Assert.Contains("tutorial: the second overseer's attack step SecondOverseerTapPlanet with Sini's message \"\", its arrow at (16.0, 0.0)", output);
                Assert.Contains("tutorial: the attack on the second overseer ended won with FinishedSecondOverseerAttack, the overseer's chest OverseerChest level 1 shown, the tutorial's arrow on its redeem button, the end panel hidden, the campaign on from step 2 to 1, exceptions 0", output);
                // The second overseer's attack won: the player claims its chest where the arrow
                // points, taps on past Sini's praise and names himself (a name too short first, which
                // the popup refuses and sends nowhere); the created player comes home and his name
                // stands on the map.
                Assert.Contains("tutorial: the second overseer's chest shown, rewards 100 Credit, 100 Plastic, the arrow on its claim button", output);
                Assert.Contains("tutorial: the chest claimed, Sini's message \"Well done, commander!\", the end panel hidden, the arrow gone", output);
                Assert.Contains("tutorial: the player's creation popup open with \"Name yourself, commander\", \"Your name\", names up to 16 letters", output);
                Assert.Contains("tutorial: the name \"ab\" refused with \"That name is too short.\", creation requests 0, popup open", output);
                Assert.Contains("tutorial: the player created as \"newcommander\" on the server (creation requests 1), home in Build", output);
                Assert.Contains("own player \"newcommander\", popup closed, exceptions 0", output);
                Assert.Contains("tutorial: the created player on the map, his planet named \"newcommander\"", output);
                Assert.Contains("his campaign at step 1 (the server's 1)", output);
                Assert.DoesNotContain("Exception:", output);
                // The map's shapes start their coroutines in every state (a level-up in the
                // station updates the bots).
                Assert.DoesNotContain("Coroutine couldn't be started", output);
            }
        }
    }

    // The tutorial's jobs from the galaxy map of the shared start (a returning player, its tutorial
    // played up to the soft steps).
    [Collection("Start")]
    public class TutorialJobTests
    {
        readonly GalaxyMapStart _start;

        public TutorialJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        static MapStateTutorialChecker Checker
        {
            get { return (MapStateTutorialChecker)GameStateManager.Instance.GalaxyMapStateController.GetComponent<GalaxyMapStateController>().Tutorial; }
        }

        [Fact]
        public void TheMapsTutorialWaitsForThePlayerAndItsCheckpointReachesTheServer()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var tutorial = Checker.SoftBotsAttack;
            var step = tutorial.GetComponentInChildren<TutorialConstraintStep>(true);
            // The tutorial runs once: the bots search's test may have tapped its message already.
            if (ClientCache.CheckpointManager.CheckPointIsNotReachedYet(TutorialCheckpoint.ScoutedBotsPlanet))
            {
                Assert.True(ExampleStart.TickUntil(() => tutorial.IsRunning, 30), "the map's tutorial did not start");
                Assert.True(ExampleStart.TickUntil(() => UnityEngine.Object.FindObjectOfType<Tutorial.PopupSystem.CharacterPopup>() != null, 90), "Sini did not come");
                var popup = UnityEngine.Object.FindObjectOfType<Tutorial.PopupSystem.CharacterPopup>();
                Assert.Equal("A Bots planet is near. Scout it before you attack.", popup.Message.text);
                ExampleStart.Tick(10);
                Assert.True(step.gameObject.activeSelf, "the step stopped waiting for the player");

                global::EventDelegate.Execute(popup.Next.onClick);
            }
            Assert.True(ExampleStart.TickUntil(() => ClientCache.CheckpointManager.CheckpointIsReached(TutorialCheckpoint.ScoutedBotsPlanet), 90), "the checkpoint was not answered");
            Assert.Contains((byte)TutorialCheckpoint.ScoutedBotsPlanet, ExampleStart.Server.State.TutorialCheckpoints);
            Assert.False(step.gameObject.activeSelf);
            Assert.Null(UnityEngine.Object.FindObjectOfType<Tutorial.PopupSystem.CharacterPopup>());
            Assert.NotEqual(TutorialCheckpoint.ScoutedBotsPlanet, ClientCache.CheckpointManager.GetNextCheckPoint());
            // The search that the step started finds the bots, and the player sees them.
            BotsSearchJobTests.SeeTheBots(tutorial.GetComponent<MapSoftBotsTutorialModule>());
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        [Fact]
        public void TheSkipButtonLeavesATutorialWithNoSkipAsItIs()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var checkpoints = ExampleStart.Server.State.TutorialCheckpoints.ToArray();
            var next = ClientCache.CheckpointManager.GetNextCheckPoint();

            UnityEngine.Object.FindObjectOfType<TutorialSkipButton>().SkipMapTutorial();
            ExampleStart.Tick(15);

            Assert.Equal(GameState.GameState.GalaxyMap, GameStateManager.Instance.CurrentState());
            Assert.Equal(next, ClientCache.CheckpointManager.GetNextCheckPoint());
            Assert.Equal(checkpoints, ExampleStart.Server.State.TutorialCheckpoints);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The player's creation popup as the second overseer's tutorial opens it: a name too short
        // is refused with the popup's reason, and the player's creation is not asked for.
        [Fact]
        public void ANameTooShortIsRefusedInTheCreationPopupAndNothingIsSent()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var tutorial = GameStateManager.Instance.AttackStateController.GetComponent<GameState.AttackState.AttackStateController>().AttackScene
                .GetComponentInChildren<Combat.Tutorial.CombatTutorial.SecondOverseerCombatTutorial>(true);
            var spawner = UIRevamped.UiSpawner.UiSpawner.Instance;
            var view = spawner.SpawnUiPrefab(tutorial.UserCreationPopup).GetComponent<Mvc.UserCreateView>();
            var model = new Mvc.UserCreateModel(Common.Constants.Conf.Instance, LocalizationManager.Instance, Common.TextFilters.FilterFactory.Instance.CreatePlayerNameFilter());
            var confirmed = 0;
            var answered = 0;
            Events.EventDelegate<GameEvents.InheritedGameEvents.UserCreationConfirmEvent> listener = e => confirmed++;
            Events.AddListener(listener);
            try
            {
                new Mvc.UserCreateCombatTutorialController(model, view, tutorial.LoadingContainerPrefab, spawner, Tutorial.PopupSystem.Sini.Instance, success => answered++);
                Assert.Equal("Name yourself, commander", view.TitleLabel.text);

                view.UserNameInput.value = "Ab";
                view.Submit();
                ExampleStart.Tick(5);

                Assert.Equal("ab", view.UserNameInput.value);
                Assert.Equal("That name is too short.", view.InvalidLabel.GetComponent<UILabel>().text);
                Assert.True(view.gameObject.activeSelf, "the popup closed");
                Assert.Equal(0, confirmed);
                Assert.Equal(0, answered);
                Assert.Null(spawner.UiRoot.transform.Find(tutorial.LoadingContainerPrefab.name + "(Clone)"));
            }
            finally
            {
                Events.RemoveListener(listener);
                view.Close();
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }
    }

    // The jobs of the language switch and the audio, from the galaxy map of the shared start.
    [Collection("Start")]
    public class LocalizationJobTests
    {
        readonly GalaxyMapStart _start;

        public LocalizationJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // Switches the language as the settings do (saved, then loaded), and shows the map's
        // activity log again so that its header takes the package's text.
        static string SwitchLanguageAndShowLogHeader(Language language)
        {
            LocalizationManager.SaveLanguage(language);
            var loaded = false;
            LocalizationManager.LoadLanguageAsync(language, () => loaded = true);
            Assert.True(ExampleStart.TickUntil(() => loaded, 90), "the language did not load");
            var log = UnityEngine.Object.FindObjectOfType<ActivityLogDisplayer>();
            log.gameObject.SetActive(false);
            log.gameObject.SetActive(true);
            return log.Header.text;
        }

        [Fact]
        public void SwitchingToGermanShowsTheGermanTexts()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            try
            {
                Assert.Equal("Aktivitätsprotokoll", SwitchLanguageAndShowLogHeader(Language.German));
                Assert.Equal(Language.German, LocalizationManager.GetSelectedLanguage());
            }
            finally
            {
                Assert.Equal("Activity log", SwitchLanguageAndShowLogHeader(Language.English));
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // At a start the client asks the server for the selected language's download and loads it
        // (GameStartSubscriber's LoadConfig): a German player gets the German package.
        [Fact]
        public void AGermanPlayersStartDownloadsTheGermanPackage()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var before = LocalizationManager.Instance;
            try
            {
                LocalizationManager.SaveLanguage(Language.German);
                Network.PhotonEngine.MessageHandler.Instance.SendOperation(new GetConfigVersionRequest(LocalizationManager.GetSelectedLanguage(), (code, response) =>
                    LocalizationManager.DownloadLanguage(LocalizationManager.GetSelectedLanguage(), response.LocalizationUrl)));
                Assert.True(ExampleStart.TickUntil(() => LocalizationManager.Instance != before, 150), "no package was downloaded");
                Assert.Equal("Aktivitätsprotokoll", LocalizationManager.Instance.UITexts.ActivityLogHeader);
                Assert.Equal("Etwas ist schiefgelaufen", LocalizationManager.Instance.Server.DefaultResponse.PopupContent.Title);
            }
            finally
            {
                SwitchLanguageAndShowLogHeader(Language.English);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        // The chat takes its length from the configuration's StringLengthConstant: the player's
        // input stops at that length, and the message goes out cut to it.
        [Fact]
        public void AChatMessageIsCutToTheConfiguredLength()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var global = UnityEngine.Object.FindObjectOfType<ChatSystem.ChatSystemCompositionRoot>().GlobalChannelDisplayer;
            var channelName = Common.Logic.PusherChannelResolver.GetGlobalChannelName();
            var sent = ExampleStart.Server.ChatMessages(channelName).Length;
            var length = Common.Constants.Conf.Instance.StringLengthConstant.ChatMessageMaxLength;

            global.InputText = new string('a', length) + "b";
            Assert.Equal(new string('a', length), global.InputText);
            global.SendChat();

            Func<string[]> texts = () => ExampleStart.Server.ChatMessages(channelName)
                .Select(m => (string)((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(m.Message))["Message"]).ToArray();
            Assert.True(ExampleStart.TickUntil(() => ExampleStart.Server.ChatMessages(channelName).Length == sent + 1, 150), "the message did not go out");
            Assert.Contains(new string('a', length), texts());
            Assert.DoesNotContain(new string('a', length) + "b", texts());
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        [Fact]
        public void ALanguageWithNoPackageFallsBackToTheDefaultTexts()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            try
            {
                Assert.Equal("Activity log", SwitchLanguageAndShowLogHeader(Language.Finnish));
            }
            finally
            {
                SwitchLanguageAndShowLogHeader(Language.English);
            }
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }
    }

    // Music and effect sounds on the galaxy map, and the player's sound settings.
    [Collection("Start")]
    public class AudioJobTests
    {
        readonly GalaxyMapStart _start;

        public AudioJobTests(GalaxyMapStart start)
        {
            _start = start;
        }

        // The effect sounds playing now, as the sound players' audio sources.
        static AudioSource[] Playing(string clip)
        {
            return UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(source => source.clip != null && source.clip.name == clip && source.isPlaying && source != AudioManager.Instance.MusicAudioSource).ToArray();
        }

        // A request the server refuses (redeeming a chest the player does not hold): the client's
        // error popup comes with the error sound.
        static AudioSource RefusedRequestSound()
        {
            Network.PhotonEngine.MessageHandler.Instance.SendOperation(new global::Combat.Network.Requests.DailyTasks.RedeemChestRequest(Guid.NewGuid(), CommonData.TypeEnums.ChestSourceType.DailyChest, false, code => { }));
            Assert.True(ExampleStart.TickUntil(() => Playing("Error").Length > 0, 300), "no error sound");
            var popup = UnityEngine.Object.FindObjectOfType<UIRevamped.GenericPopupOneButton>();
            if (popup != null)
            {
                popup.DestroyPopup();
            }
            return Playing("Error")[0];
        }

        [Fact]
        public void TheMapPlaysItsMusicAndEffectSoundsAndTheMutedSoundsStayMuted()
        {
            _start.AtGalaxyMap();
            var exceptions = _start.Exceptions.Count;
            var audio = AudioManager.Instance;
            Assert.Equal(MusicName.Theme, audio.CurrentPlayingMusic);
            Assert.Equal("Theme", audio.MusicAudioSource.clip.name);
            Assert.True(audio.MusicAudioSource.isPlaying);
            Assert.True(audio.MusicAudioSource.volume > 0f);

            Assert.True(RefusedRequestSound().volume > 0f);
            ExampleStart.Tick(45);
            Assert.Empty(Playing("Error"));

            try
            {
                audio.IsSoundMuted = true;
                audio.IsMusicMuted = true;
                Assert.True(LpClient.Utility.Generic.PersistentData.LoadData<bool>(AudioManager.SoundIsMutedKey));
                Assert.True(LpClient.Utility.Generic.PersistentData.LoadData<bool>(AudioManager.MusicIsMutedKey));
                Assert.Equal(0f, RefusedRequestSound().volume);
                Assert.Equal(0f, audio.MusicMasterVolume);
            }
            finally
            {
                audio.IsSoundMuted = false;
                audio.IsMusicMuted = false;
            }
            Assert.True(audio.SoundMasterVolume > 0f);
            Assert.Equal(exceptions, _start.Exceptions.Count);
        }

        [Fact]
        public void AskingForTheMusicThatPlaysKeepsItGoing()
        {
            _start.AtGalaxyMap();
            var audio = AudioManager.Instance;
            Assert.True(ExampleStart.TickUntil(() => audio.MusicAudioSource.time > 0.1f, 60));
            var time = audio.MusicAudioSource.time;

            audio.PlayMusic(MusicName.Theme);
            ExampleStart.Tick(1);

            Assert.True(audio.MusicAudioSource.isPlaying);
            Assert.True(audio.MusicAudioSource.time >= time, "the music started again");
        }
    }
}
