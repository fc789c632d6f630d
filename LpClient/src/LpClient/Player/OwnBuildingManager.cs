/*
 * Keeps the client's list of the player's own buildings in ClientCache and answers queries on it
 * by building type. Initialize copies the server's array into that list and then marks the radar
 * and lab tutorial checkpoints, so ClientCache.CheckpointManager must exist before it runs. Every
 * query scans the shared list again on each call, so results follow any later changes made to
 * ClientCache.OwnBuildings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.Logic;
using Common.Tutorial;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using LpClient.GameEvents;

namespace LpClient.Player
{
  public class OwnBuildingManager

  {
    public List<BuildingCommon> OwnBuildings
    {
      get { return ClientCache.OwnBuildings; }
    }

    public void Initialize(BuildingCommon[] buildings)
    {
      // Replaces the cached list with a new List built from the array, so adding or removing
      // entries later does not change the passed array.
      ClientCache.OwnBuildings = buildings.ToList();
      HandleTutorialCheckpoints();
    }

    private void HandleTutorialCheckpoints()
    {
      if (HasRadar)
      {
        ClientCache.CheckpointManager.MarkCheckpointAsReached(TutorialCheckpoint.RadarIsBuilt);
      }

      if (HasLab)
      {
        ClientCache.CheckpointManager.MarkCheckpointAsReached(TutorialCheckpoint.LabIsBuilt);
      }
    }

    public BuildingCommon Planet
    {
      // Returns the first matching building, or null when the player has none of that type.
      get { return OwnBuildings.FirstOrDefault(b => b.Type == (int)BuildingType.Planet); }
    }

    public BuildingCommon Radar
    {
      get { return OwnBuildings.FirstOrDefault(b => b.Type == (int)BuildingType.Radar); }
    }

    public BuildingCommon[] GetPortals()
    {
      return OwnBuildings.Where(b => b.Type == (int)BuildingType.Portal).ToArray();
    }

    public BuildingCommon[] GetDroneBuildings()
    {
      return OwnBuildings.Where(b => b.Type == (int)BuildingType.Drone).ToArray();
    }

    public BuildingCommon[] GetResourceCollectors()
    {
      // Collectors and hardeners of both resource kinds count, returned in the order of the cached
      // list.
      return OwnBuildings.Where(b => b.Type == (int)BuildingType.SynthneticCollector
                || b.Type == (int)BuildingType.SynthneticHardener
                || b.Type == (int)BuildingType.VolcanicCollector
                || b.Type == (int)BuildingType.VolcanicHardener).ToArray();
    }

    public ResourceGroupCommon OwnPlayerMaxStorage
    {
      get
      {
        // Falls back to an empty resource group when no building list has been loaded.
        if (OwnBuildings != null)
          return CollectorCalculator.GetMaxPlayerStorage(OwnBuildings.ToArray());
        return new ResourceGroupCommon();
      }
    }

    public bool IsAllianceSeedVisible
    {
      get
      {
        if (Radar == null)
          return false;
        // Example: with a required level of 3, a radar at level 2 hides the seed and a radar at
        // level 3 shows it.
        if (Radar.Level < Conf.Instance.AllianceConstant.AllianceSeedMinimumRadarLevelRequirement)
          return false;
        return true;
      }
    }

    public bool HasRadar
    {
      get
      {
        // A radar entry at level 0 counts as not built.
        if (Radar == null || Radar.Level < 1)
          return false;
        return true;
      }
    }

    public bool CanJoinAlliance
    {
      get
      {
        if (!HasRadar)
          return false;
        // Once a built radar exists, the final decision is left to AllianceLogic with that radar
        // entry.
        return AllianceLogic.PlayerCanHaveAlliance(Radar);
      }
    }

    bool HasLab
    {
      get
      {
        BuildingCommon building = OwnBuildings.FirstOrDefault(b => b.Type == (int)BuildingType.Lab);
        if (building == null || building.Level < 1)
          return false;
        return true;
      }
    }
  }
}
