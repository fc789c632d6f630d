/*
 * Step that goes ahead only if the tutorial radar event search finds events while the galaxy map
 * is open, and aborts the tutorial otherwise. It reuses a search already registered under that
 * name and waits for it to finish. If none exists, it starts a new search with a callback.
 */
using System.Collections;
using LpClient.GalaxyMap.SearchSystem;
using SearchType = LpClient.GalaxyMap.SearchSystem.SearchType;
using LpClient.GameState;
using LpClient.Tutorial.TUT_Extensions;
using LpClient.Utility;
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class IntroduceTutorialEventStep : TutorialConstraintStep
    {
        protected override void OnEnable()
        {
            // base.OnEnable is not called here; it runs in HandleFoundEvents only once events are
            // confirmed.
            var radarEventSearch = SingletonMonoBehaviourSimple<MapSearchManager>.Instance.GetSearch("TutorialRadarEventSearch");
            if (radarEventSearch != null)
            {
                StartCoroutine(HandleEventSearch(radarEventSearch));
            }
            else
            {
                SingletonMonoBehaviourSimple<MapSearchManager>.Instance.StartSearch(
                    "TutorialRadarEventSearch",
                    typeof(SearchType.EventSearch),
                    foundTargetsList => HandleFoundEvents(foundTargetsList.ToArray()));
            }
        }

        private IEnumerator HandleEventSearch(MapSearch radarEventSearch)
        {
            // Polls every frame, so an existing search that never finishes keeps this step
            // waiting.
            while (!radarEventSearch.IsSearchDone)
            {
                yield return null;
            }

            var foundTargets = radarEventSearch.GetFoundTargets();
            HandleFoundEvents(foundTargets);
        }

        private void HandleFoundEvents(MapTarget[] foundTargets)
        {
            // The game state is checked when results arrive, so leaving the map during the search
            // aborts the tutorial.
            if (foundTargets.Length > 0 &&
                GameStateManager.Instance.CurrentState() == GameState.GameState.GalaxyMap)
            {
                base.OnEnable();
                StartCoroutine(ProceedOnceCharactersAreDone());
            }
            else
            {
                TutorialManager.AbortTutorial(
                    "Cannot start event tutorial as no events were found nearby or player switched away from " +
                    "map. Aborting tutorial");
            }
        }

    }
}
