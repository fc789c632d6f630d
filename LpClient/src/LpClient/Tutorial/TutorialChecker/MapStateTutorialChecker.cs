/*
 * Runs the galaxy-map tutorials: ExecuteTutorial activates the manager for the next checkpoint,
 * and for alliance joining it shows a helper message and opens an alliance search. When no
 * checkpoint is due, it points the player to an upgrading alliance station instead. The first
 * eligible run records how often the map has been entered, and a later entry bookmarks the
 * station. The bookmark's callback removes the bookmark and shows the station-upgrade message.
 */
using Common.Enum;
using Common.Tutorial;
using LpClient.Audio;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.SearchSystem.SearchType;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Tutorial.PopupSystem;
using LpClient.Utility.Generic;
using System;
using CommonData.EntityCommons;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LpClient.Tutorial.TutorialChecker
{
    public class MapStateTutorialChecker : AbstractTutorialChecker
    {

        public GenericTutorialManager Prologue;
        public GenericTutorialManager ExplodingBotsAlliance;
        public GenericTutorialManager ShowGalaxy;
        public GenericTutorialManager BrowseMapForSecondOverseer;
        public GenericTutorialManager EventTutorial;
        public GenericTutorialManager SoftBotsAttack;

        /// <summary>
        /// Baseline map-entry count, null until the first eligible run sets it and never changed
        /// afterwards.
        /// </summary>
        private int? _mapEnteredCountDuringSession;

        protected override void ExecuteTutorial()
        {
            if (NextCheckpoint.HasValue)
            {
                switch (NextCheckpoint.Value)
                {
                    case TutorialCheckpoint.IntroducedBotsAlliance:
                        ActivateTutorial(Prologue);
                        break;
                    case TutorialCheckpoint.ExplodedBotsLab:
                        ActivateTutorial(ExplodingBotsAlliance);
                        break;
                    case TutorialCheckpoint.ShowedGalaxy:
                        ActivateTutorial(ShowGalaxy);
                        break;
                    case TutorialCheckpoint.BrowsedMapForSecondOverseer:
                        ActivateTutorial(BrowseMapForSecondOverseer);
                        break;
                    case TutorialCheckpoint.CompletedEventTutorial:
                        ActivateTutorial(EventTutorial);
                        break;
                    case TutorialCheckpoint.ScoutedBotsPlanet:
                        ActivateTutorial(SoftBotsAttack);
                        break;
                    // Nothing here marks this checkpoint, so the message and search come back on
                    // each run while HandlePlayerCreated still offers it.
                    case TutorialCheckpoint.IntroducedToAllianceJoining:
                        Sini.Instance.ShowMessage(SiniHelp.EncourageJoinAlliance, SoundName.CharacterVoice_Random);
                        SingletonMonoBehaviourSimple<MapSearchManager>.Instance.StartSearch("AllianceSearch", typeof(AllianceSearch), null);
                        break;
                }
            }
            else
            {
                CheckIfExistUpgradingStation();
            }
        }

        private void CheckIfExistUpgradingStation()
        {
            // Once the station-upgrade message has been shown, the hint is skipped.
            if (!Sini.Instance.IsMessageShownAlready(SiniHelp.StationUpgrade))
            {
                var upgradingStation = GetUpgradingStation();
                if (upgradingStation != null)
                {
                    var enteredCount = GameStateManager.Instance.GetEnteredCountDuringSession(GameState.GameState.GalaxyMap);
                    // Example: a first eligible run with count 2 only stores 2; a later run with
                    // count 3 asks for the bookmark, and every later run with a higher count asks
                    // again until the message is shown.
                    if (_mapEnteredCountDuringSession.HasValue && enteredCount > _mapEnteredCountDuringSession.Value)
                    {
                        SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.AddGalaxyBookmark(
                            GalaxyBookmarkType.None,
                            ClientCache.OwnPlayer.ClusterId,
                            (byte)ClientCache.OwnPlayer.AreaId,
                            upgradingStation.Id,
                            false,
                            (targetId, position) =>
                            {
                                // Callback from the bookmark manager: it removes this bookmark by
                                // the id it receives and shows the message through
                                // ShowFirstTimeMessage.
                                SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(targetId);
                                Sini.Instance.ShowFirstTimeMessage(SiniHelp.StationUpgrade, SoundName.CharacterVoice_Random, false);
                            },
                            null);
                    }
                    // Storing after the comparison means the first run never bookmarks and only
                    // takes the baseline.
                    if (!_mapEnteredCountDuringSession.HasValue)
                    {
                        _mapEnteredCountDuringSession = enteredCount;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first station in list order whose IsUpgrading is set, or null when the
        /// alliance cache, own alliance data or station list is missing or no station is upgrading.
        /// </summary>
        private AllianceStationCommon GetUpgradingStation()
        {
            AllianceStationCommon upgradingStation = null;
            if (ClientCache.AllianceCache != null && 
                ClientCache.AllianceCache.OwnAllianceData != null && 
                ClientCache.AllianceCache.OwnAllianceData.Stations != null)
            {
                var stations = ClientCache.AllianceCache.OwnAllianceData.Stations;
                foreach (var station in stations)
                {
                    if (station.IsUpgrading)
                    {
                        upgradingStation = station;
                        break;
                    }
                }
            }
            return upgradingStation;
        }
    }
}
