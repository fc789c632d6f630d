/*
 * Keeps a badge on the build button showing how many building types, across all three build menu
 * tabs, can still be built. While enabled it listens for game-state switches, finished
 * constructions, building creation and build-scene starts, and each of these restarts
 * UpdateNotBuiltCount. That coroutine hides the badge, waits until the player's buildings and
 * planet are cached, then sums BuildMenuDisplayer.GetUnBuiltCount over the three tab type lists.
 * OnDisable removes the listeners and stops the coroutines, so events are handled only while the
 * button is active.
 */
using Common.Constants;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameEvents.InheritedGameEvents.SceneEvents;
using LpClient.GameEvents.InheritedGameEvents.BuildingEvents;
using LpClient.GameEvents.InheritedGameEvents.PlayerEvents;
using System.Collections;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped.BuildMenu
{
  public class BuildButton : MonoBehaviour
  {
    public UILabel TotalUnbuiltCountLabel;

    private BuildSceneStartEvent _buildSceneStartEvent;

    void OnEnable()
    {
      TotalUnbuiltCountLabel.SetState(false);

      Events.AddListener<GameStatePostSwitchEvent>(HandleEvent);
      Events.AddListener<PlayerBuildingFinishedConstructionEvent>(HandleEvent);
      Events.AddListener<BuildingCreateConfirmEvent>(HandleEvent);
      Events.AddListener<BuildingCreateSpendGemEvent>(HandleEvent);
      Events.AddListener<BuildSceneStartEvent>(HandleEvent);

      StartCoroutine(UpdateNotBuiltCount());
    }

    /// <summary>
    /// The scene start event is stored so that HandleBuildingsLoaded can remove its own listener
    /// once the buildings have loaded.
    /// </summary>
    private void HandleEvent(BuildSceneStartEvent e)
    {
      _buildSceneStartEvent = e;
      e.AddListener<BuildingCommon[]>(HandleBuildingsLoaded);
    }

    private void HandleBuildingsLoaded(bool result, BuildingCommon[] buildingsCommons)
    {
      _buildSceneStartEvent.RemoveListener<BuildingCommon[]>(HandleBuildingsLoaded);
      StartCoroutine(UpdateNotBuiltCount());
    }

    private void HandleEvent(GameStatePostSwitchEvent e)
    {
      // Only a switch into the build state triggers a recount.
      if (e.ToState == GameState.GameState.Build)
      {
        StartCoroutine(UpdateNotBuiltCount());
      }
    }

    private void OnDisable()
    {
      Events.RemoveListener<GameStatePostSwitchEvent>(HandleEvent);
      Events.RemoveListener<PlayerBuildingFinishedConstructionEvent>(HandleEvent);
      Events.RemoveListener<BuildingCreateConfirmEvent>(HandleEvent);
      Events.RemoveListener<BuildingCreateSpendGemEvent>(HandleEvent);
      Events.RemoveListener<BuildSceneStartEvent>(HandleEvent);

      StopAllCoroutines();
    }

    private void HandleEvent(PlayerBuildingFinishedConstructionEvent e)
    {
      StartCoroutine(UpdateNotBuiltCount());
    }

    private void HandleEvent(BuildingCreateConfirmEvent e)
    {
      StartCoroutine(UpdateNotBuiltCount());
    }

    private void HandleEvent(BuildingCreateSpendGemEvent e)
    {
      StartCoroutine(UpdateNotBuiltCount());
    }

    public IEnumerator UpdateNotBuiltCount()
    {
      TotalUnbuiltCountLabel.SetState(false);

      // Polls once per frame. An empty building list is treated as not yet loaded, which keeps the
      // badge hidden.
      while (ClientCache.OwnBuildings == null || ClientCache.OwnBuildings.Count == 0 || ClientCache.OwnBuildingCommonPlanet == null)
      {
        yield return null;
      }

      UpdateLabel();
    }

    private void UpdateLabel()
    {
      var totalCount = 0;
      totalCount += BuildMenuDisplayer.GetUnBuiltCount(BuildMenuDisplayer.Tab1Types, ClientCache.OwnBuildings, ClientCache.OwnBuildingCommonPlanet);
      totalCount += BuildMenuDisplayer.GetUnBuiltCount(BuildMenuDisplayer.Tab2Types, ClientCache.OwnBuildings, ClientCache.OwnBuildingCommonPlanet);
      totalCount += BuildMenuDisplayer.GetUnBuiltCount(BuildMenuDisplayer.Tab3Types, ClientCache.OwnBuildings, ClientCache.OwnBuildingCommonPlanet);
      // The badge is hidden at zero; for example, tab counts of 2, 0 and 1 show 3.
      TotalUnbuiltCountLabel.SetState(totalCount > 0);
      TotalUnbuiltCountLabel.text = totalCount.ToString("0");
    }
  }
}
