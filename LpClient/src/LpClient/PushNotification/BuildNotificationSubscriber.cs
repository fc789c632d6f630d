/*
 * Schedules local notifications when building events fire: construction finished, upgrade finished
 * and resource collectors full. Listeners are added in OnEnable and removed in OnDisable, so the
 * component reacts only while it is enabled. Create and upgrade events, whether paid with gems or
 * not, each go through one shared handler. That handler turns the building's remaining time into a
 * delay in seconds, puts the localized building name into one shared parameter dictionary and
 * schedules the message under the notification type's numeric id. Building a collector and
 * speeding one up also reschedule the resources-full notice, using the soonest fill time across
 * all the player's collectors.
 */
using System.Collections.Generic;
using Common;
using Common.Logic;
using CommonData.TypeEnums;
using LpClient.GameEvents;
using LpClient.Localization;
using LpClient.Network;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.PushNotification
{
  public class BuildNotificationSubscriber : MonoBehaviour
  {
    /// <summary>
    /// Shared template parameters; each handler overwrites the building entry just before it builds
    /// its message.
    /// </summary>
    readonly Dictionary<string, string> _parameters = new Dictionary<string, string> { { "building", null } };

    void OnEnable()
    {
      GameEvents.Events.AddListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingCreateConfirmEvent>(HandleBuildingCreateConfirmEvent);
      GameEvents.Events.AddListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingCreateSpendGemEvent>(HandleBuildingCreateSpendGemEvent);
      GameEvents.Events.AddListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingUpgradeConfirmEvent>(HandleBuildingUpgradeConfirmEvent);
      GameEvents.Events.AddListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingUpgradeUseGemEvent>(HandleBuildingUpgradeUseGemConfirmEvent);
      GameEvents.Events.AddListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingResourceCollectEvent>(HandleBuildingResourceCollectEvent);
      GameEvents.Events.AddListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingSpeedUpEvent>(HandleBuildingSpeedUpEvent);
    }

    /// <summary>
    /// Each removal must match its AddListener call in OnEnable, or a disabled component keeps
    /// receiving events.
    /// </summary>
    void OnDisable()
    {
      GameEvents.Events.RemoveListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingCreateConfirmEvent>(HandleBuildingCreateConfirmEvent);
      GameEvents.Events.RemoveListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingCreateSpendGemEvent>(HandleBuildingCreateSpendGemEvent);
      GameEvents.Events.RemoveListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingUpgradeConfirmEvent>(HandleBuildingUpgradeConfirmEvent);
      GameEvents.Events.RemoveListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingUpgradeUseGemEvent>(HandleBuildingUpgradeUseGemConfirmEvent);
      GameEvents.Events.RemoveListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingResourceCollectEvent>(HandleBuildingResourceCollectEvent);
      GameEvents.Events.RemoveListener<GameEvents.InheritedGameEvents.BuildingEvents.BuildingSpeedUpEvent>(HandleBuildingSpeedUpEvent);
    }

    void HandleBuildingCreateConfirmEvent(GameEvents.InheritedGameEvents.BuildingEvents.BuildingCreateConfirmEvent e)
    {
      HandleBuildingCreateEvent(e.BuildingCommon);
    }

    void HandleBuildingCreateSpendGemEvent(GameEvents.InheritedGameEvents.BuildingEvents.BuildingCreateSpendGemEvent e)
    {
      HandleBuildingCreateEvent(e.BuildingCommon);
    }

    void HandleBuildingCreateEvent(CommonData.EntityCommons.BuildingCommon buildingCommon)
    {
      // The id is the enum's numeric value, so a new build notice replaces any pending one,
      // because SendNotification cancels the id first.
      int id = (int)NotificationType.BuildComplete;
      // The remaining build time is truncated to whole seconds, so 90.7 seconds left gives a delay
      // of 90.
      int delay = (int)BuildingConstructionLogic.GetTimeLeft(buildingCommon, ServerTime.UtcNow).TotalSeconds;

      Common.Localization.BuildingLocalizationData buildingLocalizationData = LocalizationManager.Instance.GetBuildingLocalizationData((BuildingType)buildingCommon.Type);
      _parameters["building"] = buildingLocalizationData.BuildingName;

      string message = GetMessage(NotificationType.BuildComplete, _parameters);

      SingletonMonoBehaviourSimple<LocalNotificationManager>.Instance.SendNotification(id, delay, null, message);
      PrintDebugInfo(id, delay, message);

      // Collectors also get a resources-full notice; the synthetic event carries this building
      // only for the name in the message.
      if (BuildingHelpers.IsCollector((BuildingType)buildingCommon.Type))
      {
        HandleBuildingResourceCollectEvent(new GameEvents.InheritedGameEvents.BuildingEvents.BuildingResourceCollectEvent(0, buildingCommon));
      }
    }

    void HandleBuildingUpgradeConfirmEvent(GameEvents.InheritedGameEvents.BuildingEvents.BuildingUpgradeConfirmEvent e)
    {
      HandleBuildingUpgrade(e.BuildingCommon);
    }

    void HandleBuildingUpgradeUseGemConfirmEvent(GameEvents.InheritedGameEvents.BuildingEvents.BuildingUpgradeUseGemEvent e)
    {
      HandleBuildingUpgrade(e.BuildingCommon);
    }

    void HandleBuildingUpgrade(CommonData.EntityCommons.BuildingCommon buildingCommon)
    {
      int id = (int)NotificationType.UpgradeComplete;
      int delay = (int)BuildingConstructionLogic.GetTimeLeft(buildingCommon, ServerTime.UtcNow).TotalSeconds;

      Common.Localization.BuildingLocalizationData buildingLocalizationData = LocalizationManager.Instance.GetBuildingLocalizationData((BuildingType)buildingCommon.Type);
      _parameters["building"] = buildingLocalizationData.BuildingName;

      string message = GetMessage(NotificationType.UpgradeComplete, _parameters);

      SingletonMonoBehaviourSimple<LocalNotificationManager>.Instance.SendNotification(id, delay, null, message);
      PrintDebugInfo(id, delay, message);
    }

    void HandleBuildingResourceCollectEvent(GameEvents.InheritedGameEvents.BuildingEvents.BuildingResourceCollectEvent e)
    {
      // The delay uses all the player's collectors, not only the event's building; the event's
      // building supplies only the name in the message.
      CommonData.EntityCommons.BuildingCommon[] resourceCollectors = ClientCache.OwnBuildingManager.GetResourceCollectors();

      // Minimum over all collectors: fill times of 600 and 240 seconds give a delay of 240. With
      // no collectors the delay stays at int.MaxValue.
      int delay = int.MaxValue;

      foreach (CommonData.EntityCommons.BuildingCommon resourceCollector in resourceCollectors)
      {
        int timeLeftTillFull = (int)CollectorCalculator.GetTimeLeftTillResourceCapacityIsReached(resourceCollector, ServerTime.UtcNow).TotalSeconds;
        if(timeLeftTillFull < delay)
          delay = timeLeftTillFull;
      }

      int id = (int)NotificationType.ResourcesCollected;
      BuildingType building = (BuildingType)e.BuildingCommon.Type;

      Common.Localization.BuildingLocalizationData buildingLocalizationData = LocalizationManager.Instance.GetBuildingLocalizationData(building);
      _parameters["building"] = buildingLocalizationData.BuildingName;

      string message = GetMessage(NotificationType.ResourcesCollected, _parameters);

      SingletonMonoBehaviourSimple<LocalNotificationManager>.Instance.SendNotification(id, delay, null, message);
      PrintDebugInfo(id, delay, message);
    }

    void HandleBuildingSpeedUpEvent(GameEvents.InheritedGameEvents.BuildingEvents.BuildingSpeedUpEvent e)
    {
      SingletonMonoBehaviourSimple<LocalNotificationManager>.Instance.CancelNotification(0);
      SingletonMonoBehaviourSimple<LocalNotificationManager>.Instance.CancelNotification(1);

      // Only collectors get a fresh resources-full notice after a speed-up.
      if (BuildingHelpers.IsCollector((BuildingType)e.BuildingCommon.Type))
      {
        HandleBuildingResourceCollectEvent(new GameEvents.InheritedGameEvents.BuildingEvents.BuildingResourceCollectEvent(0, e.BuildingCommon));
      }
    }

    void PrintDebugInfo(int id, int delay, string message)
    {
      if (EnableNotificationLog)
      {
      }
    }

    string GetMessage(NotificationType type, Dictionary<string, string> parameters)
    {
      // Looks up the localized template for the type and substitutes the parameters through
      // StringLogic.
      return StringLogic.ProcessConstantString(LocalizationManager.Instance.GetNotification(type).Message, parameters);
    }

    public static bool EnableNotificationLog = true;
  }
}
