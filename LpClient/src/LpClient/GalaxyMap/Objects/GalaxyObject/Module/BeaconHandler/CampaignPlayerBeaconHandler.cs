/*
 * Handles navigation for campaign steps that target a player: activation starts a named map search
 * of type TargetPlayerSearch, deactivation does nothing, and TriggerDialog fires the campaign
 * tracking event.
 */
namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler
{
  using GalaxyMap.SearchSystem;
  using GalaxyMap.SearchSystem.SearchType;

  using CampaignCache = GameSystems.Campaign.CampaignCache;

  using GameEvents;

  using GameSystems.Campaign;

  using Utility;
  using Utility.Generic;

  public class CampaignPlayerBeaconHandler : ICampaignBeaconHandler
  {
    public void ActivateNavigation()
    {
      SingletonMonoBehaviourSimple<MapSearchManager>.Instance.StartSearch("CampaignPlayerSearch", typeof(TargetPlayerSearch), null);
    }

    public void DeactivateNavigation()
    {
    }

    public void TriggerDialog()
    {
      Events.Fire(new CampaignActivateTrackingEvent());
    }
  }
}
