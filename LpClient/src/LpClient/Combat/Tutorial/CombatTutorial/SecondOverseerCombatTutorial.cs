/*
 * Runs the second overseer campaign attack as a scripted tutorial. StartTutorial writes a local
 * attack result holding an overseer chest, subscribes to attack-end events, and then starts one of
 * two paths: autoplay, which fills in and submits user creation by itself, or guidance, which runs
 * three step components (deploy, tap turret, tap planet) one after another. When the attack ends,
 * all running coroutines here and on the steps are stopped, and the home button is hidden once the
 * ending panel shows. On a win, a checkpoint is recorded and an arrow points at the chest redeem
 * button. Clicking redeem shows a closing message; after it is dismissed, user creation opens, and
 * a successful creation clears map objects and starts the game in the Build state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Manager.MapSystem.Handler.AreaType;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using Common;
using Common.Constants;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameSystems;
using LpClient.Initialization;
using LpClient.Localization;
using LpClient.Mvc;
using LpClient.UIRevamped;
using LpClient.UIRevamped.UiSpawner;
using LpClient.UIRevamped.RedeemChest;
using LpClient.GameState;
using LpClient.Utility.Generic;
using LpClient.Tutorial.PopupSystem;
using UnityEngine;

using LpClient.Combat.Tutorial;

namespace LpClient.Combat.Tutorial.CombatTutorial
{
    public class SecondOverseerCombatTutorial : CombatTutorialManager
    {
        /// <summary>
        /// Set by HandleEndingTutorialArrow as soon as the redeem button is hooked. The attack-end
        /// handler checks it, so a guided run that already reached that point does not get a second
        /// arrow and a second click handler.
        /// </summary>
        bool redeemHandlerAdded;

        void HandleAttackSceneEndEvent(AttackSceneEndEvent e)
        {
            // Stopping first also kills the guidance chain or an arrow wait still in progress.
            // DisableHomeButton must be started after this line, or this call would stop it too.
            StopAllCoroutines();
            // DoStep starts its camera, body and end coroutines on the step component itself, so
            // stopping this object's coroutines does not stop them; each step on the same
            // GameObject is stopped here.
            StopAllSteps();
            StartCoroutine(DisableHomeButton());
            CleanUpRedundantTutorialArrow();
            if (e.DidAttackerWin)
            {
                // The checkpoint is reached only on a win; a loss leaves it untouched and shows no
                // redeem arrow.
                ClientCache.CheckpointManager.MarkCheckpointAsReached(Common.Tutorial.TutorialCheckpoint.FinishedSecondOverseerAttack);
                // The arrow is started here only when the guided path never hooked the button and
                // autoplay is off.
                if (!redeemHandlerAdded && !LpClient.Tutorial.TutorialAutoplayConstant.AutoplayTutorial)
                {
                    StartCoroutine(HandleEndingTutorialArrow());
                }
            }
        }

        void StopAllSteps()
        {
            var steps = GetComponents<CombatTutorialStepBase>();
            foreach (var s in steps)
            {
                s.StopAllCoroutines();
            }
        }

        /// <summary>
        /// Replaces ClientCache.EndAiAttackResult with a locally built result. It holds one
        /// unredeemed overseer chest with a new random GUID and planet level 1.
        /// </summary>
        public override void StartTutorial()
        {
            ClientCache.EndAiAttackResult = new CommonData.EntityCommons.EndAiAttackResultCommon()
            {
                OverseerChest = new CommonData.EntityCommons.ChestCommon()
                {
                    ChestType = CommonData.TypeEnums.ChestType.Overseer,
                    ChestId = Guid.NewGuid(),
                    IsRedeemed = false,
                    PlanetLevel = 1
                }
            };

            // The listener is added before either path starts, so an attack end from either path
            // reaches HandleAttackSceneEndEvent. OnDestroy removes it.
            Events.AddListener<AttackSceneEndEvent>(HandleAttackSceneEndEvent);
            if (LpClient.Tutorial.TutorialAutoplayConstant.AutoplayTutorial)
            {
                StartCoroutine(HandleAutoplayCoroutine());
            }
            else
            {
                StartCoroutine(ExecuteSecondOverseerCampaignGuidance());
            }
        }

        /// <summary>
        /// Autoplay path: clears the current Sini character, waits 2 s, spawns the user creation
        /// popup with a plain UserCreateController, and fills in a generated name. It then enables
        /// the confirm subscriber, waits another 2 s and submits, so HandleUserCreationSuccessful
        /// receives the result.
        /// </summary>
        IEnumerator HandleAutoplayCoroutine()
        {
            Sini.Instance.DestroyCurrentCharacter();
            yield return new WaitForSeconds(2.0f);
            var view = SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(UserCreationPopup).GetComponent<UserCreateView>();

            var model = new UserCreateModel(Conf.Instance,
                LocalizationManager.Instance,
                Common.TextFilters.FilterFactory.Instance.CreatePlayerNameFilter());

            var controller = new UserCreateController(model, view, HandleUserCreationSuccessful);
            
            System.Random rand = new System.Random();
            // Next excludes the upper bound, so the suffix runs from 0 to 9,999,999 with no
            // padding. For example, 42 gives the name "Test42".
            int shortUserId = rand.Next(0, 10000000);

            view.UserNameInput.value = "Test" + shortUserId;

            UserCreationPopup.gameObject.SetActive(true);
            GetComponent<LpClient.GameEvents.Subscribers.UserCreateConfirmSubscriber>().enabled = true;
            yield return new WaitForSeconds(2.0f);
            view.UserNameInput.Submit();
        }

        private void OnDestroy()
        {
            Events.RemoveListener<AttackSceneEndEvent>(HandleAttackSceneEndEvent);
        }
        /// <summary>
        /// Guided counterpart of the autoplay popup. It uses the combat-tutorial controller, which
        /// is also given the loading container prefab, the UI spawner and Sini, and it reports to
        /// HandleUserCreationSuccessful.
        /// </summary>
        void InitUserCreateDisplayer()
        {
            var view = SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(UserCreationPopup).GetComponent<UserCreateView>();

            var model = new UserCreateModel(Conf.Instance,
                LocalizationManager.Instance,
                Common.TextFilters.FilterFactory.Instance.CreatePlayerNameFilter());

            var controller = new UserCreateCombatTutorialController(model, view, LoadingContainerPrefab,
                SingletonMonoBehaviourSimple<UiSpawner>.Instance,
                Sini.Instance,
                HandleUserCreationSuccessful);
            
        }

        /// <summary>
        /// On success, map objects are cleared before InitGame. Its callback installs the merge
        /// scene bindings before switching to Build, so the bindings are in place when the Build
        /// state is entered. On failure, a disconnected popup is shown, and its accept button
        /// reloads the game.
        /// </summary>
        private void HandleUserCreationSuccessful(bool success)
        {
            if (success)
            {
                CleanUpMap();
                SingletonMonoBehaviourSimple<GameInitializer>.Instance.InitGame(() =>
                {
                    MergeSceneInstaller.Instance.InstallBindings();
                    GameStateManager.Instance.SwitchState(GameState.GameState.Build);
                });
            }
            else
            {
                var content = LocalizationManager.Instance.GetPopupLocalizationData(Common.Enum.PopupType.Disconnected);
                var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnConnectionRetryPopup(content.Title, content.Content, content.Button1Text);
                popup.AcceptButton.onClick.Add(new EventDelegate(SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame));
            }
        }

        /// <summary>
        /// The Normal area handler is cast directly, so the cast throws if that handler is some
        /// other type. The cached campaign overseer location is purged, then cluster and nebula
        /// objects are recycled.
        /// </summary>
        public void CleanUpMap()
        {
            NormalAreaHandler normalHandler = (NormalAreaHandler)MapManager.Instance.AreaHandler.GetAreaTypeHandler(CommonData.TypeEnums.AreaType.Normal);
            normalHandler.CampaignOverseerFinder.PurgeCachedLocation();
            MapManager.Instance.ClusterHandler.RecycleAllObjects();
            NebulaManager.Instance.RecycleAllNebulaObjects();
        }

        /// <summary>
        /// Polls once per frame until the ending panel is active, and only then hides its home
        /// button.
        /// </summary>
        IEnumerator DisableHomeButton()
        {
            while (!AttackEndingPanel.gameObject.activeSelf)
            {
                yield return null;
            }

            AttackEndingPanel.ToggleHomeButton(false);
        }

        /// <summary>
        /// Guided path. Each step is initialized with the same services right before its DoStep
        /// runs, and each DoStep finishes, including its StepEndDelay (20 s for the deploy step),
        /// before the next begins. After the planet step, the redeem arrow is set up.
        /// </summary>
        IEnumerator ExecuteSecondOverseerCampaignGuidance()
        {
            GetComponent<LpClient.GameEvents.Subscribers.UserCreateConfirmSubscriber>().enabled = true;

            var deploy = GetComponent<SecondOverseerDeploy>();
            deploy.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, Simulator, ArmyControl, ArmySpawner, CombatActionProcessor, CombatBuildingManager, MetricCategoryName);
            yield return StartCoroutine(deploy.DoStep());

            var tapTurret = GetComponent<SecondOverseerTapTurret>();
            tapTurret.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, Simulator, ArmyControl, ArmySpawner, CombatActionProcessor, CombatBuildingManager, MetricCategoryName);
            yield return StartCoroutine(tapTurret.DoStep());

            var tapPlanet = GetComponent<SecondOverseerTapPlanet>();
            tapPlanet.Initialize(TutorialArrowPrefab, TutorialArrowNguiPrefab, CommandPool, ModifierManager, Simulator, ArmyControl, ArmySpawner, CombatActionProcessor, CombatBuildingManager, MetricCategoryName);
            yield return StartCoroutine(tapPlanet.DoStep());
            yield return StartCoroutine(HandleEndingTutorialArrow());
        }

        /// <summary>
        /// The arrow is spawned hidden. FindObjectOfType then polls every 0.5 s with no time limit
        /// until a RedeemChestDisplayer exists in the scene. Once the redeem button is hooked, the
        /// follower is aimed at it 20 units below the button, and the arrow is shown after 1 s.
        /// </summary>
        IEnumerator HandleEndingTutorialArrow()
        {
            RedeemButtonTutorialArrow = SingletonMonoBehaviourSimple<UiSpawner>.Instance.SpawnUiPrefab(TutorialArrowNguiPrefab);
            RedeemButtonTutorialArrow.SetActive(false);
            var tutorialArrowFollower = RedeemButtonTutorialArrow.GetComponent<NewInputSystem.InputProcessingWrapper.UI.NGUIWidgetFollowing>();
            RedeemChestDisplayer redeemChestDisplayer = null;
            while (redeemChestDisplayer == null)
            {
                yield return new WaitForSeconds(0.5f);
                redeemChestDisplayer = FindObjectOfType<RedeemChestDisplayer>();
            }
            
            // GetComponentInChildren returns the first UIButton found on NoAllianceContainer or
            // its children, so the container's layout decides which button is hooked.
            var redeemButton = redeemChestDisplayer.NoAllianceContainer.GetComponentInChildren<UIButton>();
            redeemButton.onClick.Add(new EventDelegate(HandleHomeButtonOnClick));
            redeemHandlerAdded = true;
            tutorialArrowFollower.TargetWidget = redeemButton.transform;
            tutorialArrowFollower.Offset = new UnityEngine.Vector3(0f, -20f);
            yield return new WaitForSeconds(1f);

            if (tutorialArrowFollower != null)
            {
                tutorialArrowFollower.enabled = true;
                tutorialArrowFollower.MoveTransform();
                RedeemButtonTutorialArrow.SetActive(true);
            }
        }

        /// <summary>
        /// Removes the arrow, hides the ending panel and shows the well-done message with Sini
        /// offset by (-300, -300). It then switches to theme music and waits for the message to be
        /// dismissed.
        /// </summary>
        void HandleHomeButtonOnClick()
        {
            NGUITools.Destroy(RedeemButtonTutorialArrow);
            AttackEndingPanel.gameObject.SetActive(false);
            Sini.Instance.ShowMessage(Common.Enum.SiniHelp.TutorialWellDone, Audio.SoundName.SiniVoice_Telling);
            Sini.Instance.SetCharacterOffset(new UnityEngine.Vector2(-300, -300));
            SingletonMonoBehaviourSimple<Audio.AudioManager>.Instance.PlayMusic(Audio.MusicName.Theme);
            StartCoroutine(WaitUntilSiniDismiss());
        }

        /// <summary>
        /// Checks once per frame and opens user creation only after Sini stops showing.
        /// </summary>
        IEnumerator WaitUntilSiniDismiss()
        {
            while (Sini.Instance.IsShowing)
            {
                yield return null;
            }

            InitUserCreateDisplayer();
        }
    }
}
