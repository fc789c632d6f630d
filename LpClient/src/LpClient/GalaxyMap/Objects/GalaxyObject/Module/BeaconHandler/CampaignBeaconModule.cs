/*
 * Places campaign beacons on galaxy map objects and passes navigation requests to the handler for
 * the current campaign target. Beacons come from a prefab pool and are parented under the object's
 * transform. They are later found again by the pooled object name, so spawning twice reuses the
 * existing beacon and recycling returns it to the pool. The ripple animation is a plain instance
 * named after its prefab and placed under the beacon's rotating transform. That name lets it be
 * found and destroyed before a new one is added.
 */
namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler
{
  #region using directives

  using System;

  using BuildingSystem.Building.BuildingComponents;

  using ClientLogic;

  using Common.Constants;
  using Common.Constants.Campaign.Enum;
  using Common.Tutorial;

  using GalaxyMap.Manager;
  using GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
  using GalaxyMap.SearchSystem;
  using GalaxyMap.SearchSystem.SearchType;
  using GalaxyMap.UI;

  using GameEvents;

  using GameSystems;
  using GameSystems.Campaign;

  using Common.Enum;

  using UnityEngine;

  using Utility;
  using Utility.Pooling;

  #endregion

  public class CampaignBeaconModule : MonoBehaviour
  {
    #region Fields

    /// <summary>
    /// Chosen on each access from the current step: Overseer and Player map to their handlers, and
    /// any other target type throws ArgumentOutOfRangeException. Navigation calls therefore must
    /// only happen during those two kinds of step.
    /// </summary>
    private ICampaignBeaconHandler BeaconHandler
    {
      get
      {
        switch (CampaignCache.CurrentCampaignStepConstant.TargetType)
        {
          case CampaignTargetType.Overseer:
            return _campaignOverseerBeaconHandler;
          case CampaignTargetType.Player:
            return _campaignPlayerBeaconHandler;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    public GameObject BeaconPrefab;

    public GameObject BeaconRippleAnimation;

    public Vector3 RippleAnimationOffset;

    private CampaignPlayerBeaconHandler _campaignPlayerBeaconHandler;

    private CampaignOverseerBeaconHandler _campaignOverseerBeaconHandler;

    #endregion

    #region Unity lifecycle

    private void Awake()
    {
      // Both handlers are created once and kept; which one is used is decided at call time.
      _campaignPlayerBeaconHandler = new CampaignPlayerBeaconHandler();
      _campaignOverseerBeaconHandler = new CampaignOverseerBeaconHandler();
    }

    #endregion

    #region Public methods

    public void ActivateNavigation()
    {
      BeaconHandler.ActivateNavigation();
    }

    public void DeactivateNavigation()
    {
      BeaconHandler.DeactivateNavigation();
    }

    public void ActivateRippleAnimation(GalaxyObject view)
    {
      // Removing any existing ripple first makes repeated calls replace the animation instead of
      // stacking copies.
      DeactivateRippleAnimation(view);

      var galaxyObject = GetBeaconTransform(view);
      var rippleAnimation = Instantiate(BeaconRippleAnimation).transform;
      // Instantiate adds a suffix to the clone's name, so restoring the prefab name lets
      // DeactivateRippleAnimation find it with Transform.Find.
      rippleAnimation.name = BeaconRippleAnimation.name;
      rippleAnimation.SetParent(galaxyObject, false);
      rippleAnimation.localPosition = RippleAnimationOffset;
    }

    private void DeactivateRippleAnimation(GalaxyObject view)
    {
      var galaxyObject = GetBeaconTransform(view);
      var deactivateAnimation = galaxyObject.Find(BeaconRippleAnimation.name);
      if (deactivateAnimation != null)
      {

        Destroy(deactivateAnimation.gameObject);
      }
    }

    public void StartSelectedEffect(GalaxyObject view)
    {
      // Looks the beacon up by its pooled name, so SpawnBeaconObject must already have placed one
      // on this view.
      var galaxyObject = GetBeaconObject(view).GetComponent<BeaconObject>().BeaconTransform;
      var selectedObject = galaxyObject.GetComponent<BuildingSelectedEffect>();
      selectedObject.Display(true);
    }

    private Transform GetBeaconTransform(GalaxyObject view)
    {
      // Searches the whole hierarchy under the view, unlike GetBeaconObject, which checks only
      // direct children by name.
      var beaconObject = view.GetComponentInChildren<BeaconObject>();
      return beaconObject.BeaconTransform;
    }

    public void SpawnBeaconObject(GalaxyObject view)
    {
      // Standard bot objects never get a beacon. For other objects, a missing next checkpoint
      // allows spawning, while the three listed checkpoints block it.
      if (view.Data.SubType != (byte)GalaxyObjectBotSubType.Standard)
      {
        TutorialCheckpoint? checkpointDefinition = ClientCache.CheckpointManager.GetNextCheckPoint();
        if (checkpointDefinition == null ||
           (checkpointDefinition.Value != TutorialCheckpoint.IntroducedBotsAlliance
            && checkpointDefinition.Value != TutorialCheckpoint.ExplodedBotsLab
            && checkpointDefinition.Value != TutorialCheckpoint.ShowedGalaxy))
        {
          Transform beaconObject = GetBeaconObject(view);

          // An existing beacon is kept, so calling this again does not add a second one.
          if (beaconObject == null)
          {
            beaconObject = PrefabPoolManager.Instance.Spawn(BeaconPrefab).transform;
            beaconObject.SetParent(view.transform, false);
            // Gives the beacon its owning object, which BeaconObject passes to the player shape
            // when tapped.
            beaconObject.GetComponent<BeaconObject>().SetParent(view);
            beaconObject.transform.localPosition = new Vector3(1.5f, -2, -1);
            beaconObject.gameObject.layer = 31;
          }
        }
      }
    }

    public void DestroyBeaconObject(GalaxyObject view)
    {
      Transform beaconObject = GetBeaconObject(view);

      if (beaconObject == null)
      {
        return;
      }
      // Returned to the pool rather than destroyed; a view with no beacon is left unchanged.
      PrefabPoolManager.Instance.Recycle(beaconObject);
    }
    #endregion

    #region Private methods

    private Transform GetBeaconObject(GalaxyObject view)
    {
      // Find matches only a direct child with the name SpawnPrefabLogic derives from the prefab
      // name. A null result means the view has no beacon.
      var spawnObjectName = SpawnPrefabLogic.GetSpawnObjectName(BeaconPrefab.name);
      Transform beaconObject = view.transform.Find(spawnObjectName);
      return beaconObject;
    }

    #endregion
  }
}
