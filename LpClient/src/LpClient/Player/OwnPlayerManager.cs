/*
 * Holds the player's own units and routes credit spending either straight through or through a gem
 * compensation popup.
 */
using System;
using Common;
using Common.Enum;
using Common.Logic;
using CommonData.EntityCommons;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameSystems;
using LpClient.Localization;

namespace LpClient.Player
{
  public class OwnPlayerManager
  {
    public  PlayerInfo OwnPlayer
    {
      get { return ClientCache.OwnPlayer; }
      set { ClientCache.OwnPlayer = value; }
    }

    public UnitCommon[] Units { get; set; }

    /// <summary>
    /// With enough credits, the cost is deducted at once and callBack gets the cost and 0 gems, so
    /// 100 credits gives (100 credits, 0). Otherwise nothing is deducted until the player confirms
    /// the popup fired below, and callBack runs only after that confirmation.
    /// </summary>
    public void CheckAndReduceResources(int creditCost, Action<ResourceGroupCommon, int> callBack)
    {
      ResourceGroupCommon resourceCost = new ResourceGroupCommon
      {
        Credit = creditCost,
      };

      if (ClientCache.OwnPlayer.HasEnoughResources(resourceCost))
      {
        ClientCache.OwnPlayer.LoseResource(resourceCost);
        callBack.Invoke(resourceCost, 0);
      }
      else
      {
        var expendables = ExpendablesLogic.SolveExpendables(resourceCost, ClientCache.OwnPlayer);
        int gemCost = expendables.Gems;
        // The popup shows the cost minus the part that ExpendablesLogic assigned to the player's
        // own resources.
        ResourceGroupCommon resource = resourceCost - expendables.ResourceGroupCommon;

        var localizationData = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.CompensateAttackCost);
        var compensatePopupEvent = new ShowCompensatePopupEvent(resource, localizationData.Content, gemCost, () =>
        {
          // Gems are deducted for the shortfall only, matching the gemCost the
          // callback reports.
          ClientCache.OwnPlayer.Gems -= gemCost;
          ClientCache.OwnPlayer.LoseResource(expendables.ResourceGroupCommon);
          callBack.Invoke(new ResourceGroupCommon(), gemCost);
        });
        Events.Fire(compensatePopupEvent);
      }
    }
  }
}
