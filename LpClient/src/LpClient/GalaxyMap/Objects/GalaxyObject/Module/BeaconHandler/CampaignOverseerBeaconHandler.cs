/*
 * Guides the player to the current campaign step's overseer with a map bookmark. Activation looks
 * up the overseer layout id for the step and the target location relative to the player's own
 * galaxy position. It then adds a bookmark for that id unless one exists, passing a callback for
 * when the target is spotted. Depending on whether a player has been created, the callback either
 * focuses the camera and fires a spot event, or removes the bookmark and shows a help message.
 * Deactivation removes the bookmark by the same step-derived id.
 */
namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.BeaconHandler
{
  #region using directives

  using System;

  using Common.Constants;
  using Common.Localization;

  using GalaxyMap;
  using GalaxyMap.Manager;
  using GalaxyMap.Manager.MapSystem;
  using GalaxyMap.Manager.MapSystem.Handler.AreaType;
  using GalaxyMap.UI;

  using GameEvents;

  using GameSystems;
  using GameSystems.Campaign;

  using Tutorial.PopupSystem;

  using Utility;
  using Utility.Generic;

  using Localization;

  #endregion

  public class CampaignOverseerBeaconHandler : ICampaignBeaconHandler
  {
    public void ActivateNavigation()
    {
      if(ClientCache.IsPlayerCreated)
      {   
        // Marks that named dialog as shown, but only once a player exists.
        DialogSystem.ToggleDialogShownStatus("SecondCampaignMissionChallenge", true);
      }

      var normalAreaHandler = (NormalAreaHandler)MapManager.Instance.AreaHandler.GetAreaTypeHandler(CommonData.TypeEnums.AreaType.Normal);
      Guid layoutId = Singleton<BotsLayoutManager>.Instance.GetOverseerLayoutId(CampaignCache.CurrentCampaignStep);
      var galaxyPositionData = normalAreaHandler.CampaignOverseerFinder.GetTargetLocation(ClientCache.OwnPlayer.GalaxyPositionData);

      var galaxyBookmark = SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.GetGalaxyBookmark(layoutId);
      // A bookmark already present for this layout id is kept, so repeated activation adds no
      // duplicate and the first callback stays in place.
      if (galaxyBookmark == null)
      {
        SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.AddGalaxyBookmark(Common.Enum.GalaxyBookmarkType.Overseer, galaxyPositionData.ClusterId, (byte)galaxyPositionData.AreaId, layoutId, true, HandleOnOverseerSpotted, null);
      }
    }

    private void HandleOnOverseerSpotted(Guid targetId, UnityEngine.Vector2 targetPosition)
    {
      if (ClientCache.IsPlayerCreated)
      {
        MapNavigationArrow overseerMapNavigationArrow = SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.GetGalaxyBookmark(targetId);
        // Clearing the handler stops the arrow from calling back again, so this branch runs once
        // per bookmark.
        overseerMapNavigationArrow.OnTargetSpottedHandler = null;

        var dialogueKey = CampaignCache.CurrentCampaignSituationalDialogue(CampaignTargetSituationType.See);
        var dialogLocalization = LocalizationManager.Instance.GetDialogLocalizationData(dialogueKey);

        var hasNoDialogLocalization = dialogLocalization == null;
        // The camera moves only when a localized "See" dialogue exists for the step and hasn't
        // been shown yet; otherwise spotting does nothing more. The spot event fires after the
        // camera reaches the target.
        if (!hasNoDialogLocalization)
        {
          var dialogShownAlready = SingletonMonoBehaviourSimple<DialogSystem>.Instance.IsDialogShownAlready(dialogueKey);
          if (!dialogShownAlready)
          {
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(
              targetPosition,
              Conf.Instance.ZoomConstant.MapObjectSearchFocuserSpeed,
              Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom,
              true,
              () => { Events.Fire(new CampaignSpotTargetOnMapEvent());});
          }
        }
      }
      else
      {
        // Without a created player the bookmark is removed at once, and the help message plays
        // when the camera arrives.
        SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(targetId);
        SingletonMonoBehaviourSimple<CameraWrapper>.Instance.LerpToTargetWithSpeed(targetPosition,
              Conf.Instance.ZoomConstant.MapObjectSearchFocuserSpeed,
              Conf.Instance.ZoomConstant.MapObjectSearchFocuserTargetZoom,
              true,
              () => {
                Sini.Instance.ShowMessage(Common.Enum.SiniHelp.TutorialFoundOverseer, Audio.SoundName.CharacterVoice_Random);
              });
      }
    }

    public void DeactivateNavigation()
    {
      // Must resolve to the same id ActivateNavigation used, so the campaign step should not have
      // changed in between.
      var overseerId = Singleton<BotsLayoutManager>.Instance.GetOverseerLayoutId(CampaignCache.CurrentCampaignStep);
      SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(overseerId);
    }

    public void TriggerDialog()
    {
      Events.Fire(new CampaignActivateTrackingEvent());
    }
  }
}
