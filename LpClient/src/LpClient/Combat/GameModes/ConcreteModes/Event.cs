/*
 * Event attack mode, from start to reward. StartGame records through the VCR and loads the cached
 * event attack start. At the end, final damages are uploaded first, and then an end-event request
 * is sent. Its response yields the planet level and damage done, from which EventMedalLogic
 * computes _eventReward. DoEndInternal shows the end UI with dead units and that reward, and
 * grants the reward once the player moves on.
 */
using CommonData;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.TypeEnums.Events;
using Common.Constants;
using Common.Constants.Event;
using Common.Enum;
using Common.Logic;
using Common.NetworkCodes;
using LpClient.BuildingSystem.Building;
using LpClient.Combat.UI;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.GameState;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using Combat;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using System;
using System.Linq;

namespace LpClient.Combat.GameModes.ConcreteModes
{
    public class Event : AttackBase
    {
        private EventBuildingDamageStateCommon[] _attackStates;
        /// <summary>
        /// Only assigned inside the end-request response, so it stays null until that response
        /// arrives.
        /// </summary>
        private EventMedaltRewardData _eventReward;
        private CombatUiManager _combatUiManager;

        protected override void InitializeInternal()
        {
            // Cached here because DisplayUi and DoEndInternal both use it.
            _combatUiManager = SingletonMonoBehaviourSimple<CombatUiManager>.Instance;
        }

        public override void DisplayUi()
        {
            _combatUiManager.ShowCombatUi();
        }

        protected override void HandleSocialAttackInterupptedLost()
        {
            GenericPopupOneButton popup = PopupSpawner.Instance.SpawnOneButtonPopup(PopupType.EventEnded);
            popup.IsClosingOverlayEnabled = false;
            popup.AcceptButton.onClick.Add(new EventDelegate(() => GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true)));
        }

        public override GameMode GameMode { get { return global::Combat.GameMode.Event; } }

        public override void StartGame()
        {
            Vcr.StartRecording();
            HandleEventAttackStartLoaded(ClientCache.EventAttackStartCommon);
        }

        protected override void OnBeforeLoadingTurnedOff()
        {
            CombatBuildingManager.InitializeHealthStates(_attackStates);
        }

        protected override void SendEndAttackRequest(bool won, System.Action action)
        {
            Vcr.StopRecording();
            // Whether the damage upload succeeds or fails, flow continues to CallBack with the
            // same outcome.
            SocialAttackManager.UpdateFinalDamagesToServer(() => CallBack(won, action), (code, subErrorCode) => CallBack(won, action));
        }

        private void CallBack(bool won, System.Action action)
        {
            var newGalaxyObjectCommon = ClientCache.AttackCache.GalaxyObject;
            // The galaxy object's SubType is cast to EventSubType to look up the constants for
            // this kind of event.
            var constant = Conf.Instance.GetEventSubTypeConstant((EventSubType)newGalaxyObjectCommon.SubType);
            EventDataCache dataCache = ClientCache.EventCache.GetEventDataCache(newGalaxyObjectCommon.TargetId);
            // Possibly stale cached data is enough here, since only its ContentId and EventId are
            // used.
            var eventCommon = dataCache.GetPotentiallyStale();
            // FirstOrDefault yields null when no content matches; in that case no request is sent
            // and action is not invoked.
            var eventContentConstant = constant.EventContents.FirstOrDefault(e => e.ContentId.Equals(eventCommon.ContentId));
            if (eventContentConstant != null)
            {
                MessageHandler.Instance.SendOperation(new EndEventAttackRequest(eventContentConstant.UnitLayoutId, ClientCache.AttackCache.TargetId, ClientCache.EventAttackStartCommon.InstanceId, ClientCache.EventAttackStartCommon.AttackId, won, (errorCode, eventAttackResultCommon) =>
                {
                    // The error code is not checked; the reward is derived from the server's
                    // planet level and damage done.
                    var medalLogic = new EventMedalLogic(eventContentConstant.UnitLayoutId, ClientCache.EventAttackStartCommon.AttackId, eventAttackResultCommon.PlanetLevel, eventAttackResultCommon.DamageDone);
                    _eventReward = medalLogic.GetRewards();
                    if (won)
                    {
                        // Only a win marks the event as won in the cache.
                        ClientCache.EventCache.MarkEventWon(eventCommon.EventId);
                    }
                    action();
                }));
            }
        }

        protected override void DoAttackEndEvent(AttackResultCause attackResultCause, bool won)
        {
            AttackSceneEndEvent attackResult = new AttackSceneEndEvent
            {
                DidAttackerWin = won,
                GameMode = GameMode,
                TotalCommandCount = ProgressCounter.TotalCommandCount,
                AttackResultCause = attackResultCause,
                AttackDuration = (int)CombatTimerManager.AttackTimer.Timer,
                LevelDifference = ClientCache.AttackCache.LevelDifference,
                AttackType = AttackType.Event,
                MainLevel = ProgressCounter.MainLevel,
            };
            Events.Fire(attackResult);
        }

        public override void DoEndInternal(bool won, AttackResultCause attackResultCause)
        {
            // A cancelled attack skips the end UI and rewards entirely.
            if (attackResultCause == AttackResultCause.Cancelled)
            {
                GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true);
                return;
            }

            // The handler is added with += and runs when the combat UI signals a move to the view.
            // Rewards are granted first, then the next state is chosen.
            _combatUiManager.OnMoveToView += () =>
            {
                //view already removed destroyed buildings, no need to validate
                ClientCache.OwnPlayer.AddRewards(_eventReward.Rewards);
                // A win returns to the galaxy map, and a loss goes to the view state.
                if (won)
                {
                    GameStateManager.Instance.SwitchState(GameState.GameState.GalaxyMap, true);
                }
                else
                {
                    GameStateManager.Instance.SwitchState(GameState.GameState.View, true);
                }
            };

            var destroyedUnits = ProgressCounter.GetDeadUnits();
            _combatUiManager.ShowEventEndUi(won, destroyedUnits, _eventReward);
        }
    }
}
