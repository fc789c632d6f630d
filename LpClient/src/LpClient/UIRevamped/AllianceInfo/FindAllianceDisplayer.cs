/*
 * Drives the panel for finding an alliance. Display fills its labels from the localized UI texts.
 * The two search methods each destroy the other's named map search, so only one runs at a time,
 * then start their own through MapSearchManager and hide the panel. Alliance search results come
 * back to OfferToJoin; the seed search has no callback.
 */
using System.Collections.Generic;
using LpClient.GalaxyMap.GameEvent;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GalaxyMap.SearchSystem.SearchType;
using LpClient.GameEvents;
using LpClient.GUI.Toast;
using LpClient.Localization;
using Common.Enum;
using UnityEngine;

namespace LpClient.UIRevamped.AllianceInfo
{
  public class FindAllianceDisplayer : DisplayerCallee
  {
    public UILabel HeaderText;
    public UILabel FindAllianceButtonText;
    public UILabel CreateAllianceButtonText;
    public UILabel TitleText;
    public UILabel DescriptionText;

    public void Display()
    {
      HeaderText.text = LocalizationManager.Instance.UITexts.FindAllianceHeader;
      FindAllianceButtonText.text = LocalizationManager.Instance.UITexts.FindAllianceFind;
      CreateAllianceButtonText.text = LocalizationManager.Instance.UITexts.FindAllianceCreate;
      TitleText.text = LocalizationManager.Instance.UITexts.FindAllianceTitle;
      DescriptionText.text = LocalizationManager.Instance.UITexts.FindAllianceDescription;
    }

    public void FindAlliances()
    {
      // These search names must match the ones FindSeeds uses, since each method destroys the
      // other's search by name.
      MapSearchManager.Instance.DestroySearch("AllianceSeedSearch");
      MapSearchManager.Instance.StartSearch("AllianceSearch", typeof(AllianceSearch), OfferToJoin);
      TogglePanelDisplay(false);
    }

    /// <summary>
    /// The alliance that the search found with room for the player: a popup asks whether to join
    /// it. A search that found none offers nothing.
    /// </summary>
    private void OfferToJoin(List<MapTarget> foundAlliances)
    {
      if (foundAlliances.Count == 0) return;
      var alliance = foundAlliances[0];
      var popup = PopupSpawner.Instance.SpawnTwoButtonPopup(PopupType.JoinAlliance);
      // The join event fires only when accept is pressed, carrying the found target's cluster and
      // area. The area id is cast to byte, and the result callback does nothing.
      popup.AcceptButton.onClick.Add(new EventDelegate(() => Events.Fire(new AllianceJoinEvent(alliance.TargetId, false, success => { })
      {
        TargetClusterId = alliance.ClusterId,
        TargetAreaIndex = (byte)alliance.AreaId
      })));
    }

    public void FindSeeds()
    {
      // Without seed visibility the player gets a red toast and the panel stays open.
      if (!ClientCache.OwnBuildingManager.IsAllianceSeedVisible)
      {
        Toaster.Instance.CreateNotificationToast(ToastType.NeedBuildRadar, Color.red);
        return;
      }
      MapSearchManager.Instance.DestroySearch("AllianceSearch");
      MapSearchManager.Instance.StartSearch("AllianceSeedSearch", typeof(AllianceSeedSearch), null);
      TogglePanelDisplay(false);
    }

    private void TogglePanelDisplay(bool isActive)
    {
      gameObject.SetActive(isActive);
    }
  }
}
