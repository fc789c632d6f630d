/*
 * Loads the player's starting state after login and fans it out to client caches and singletons.
 * Initialize registers one initial-data request with a RequestAggregator that wraps onDone and
 * then starts the fetch. The response callback fills ClientCache and starts subsystems in a set
 * order, then calls InitializeChat. InitializeChat sends a second request for chat data, and only
 * that request's callback reports the initial-data step complete to the aggregator, after the
 * alliance, chat, friend, event and capture caches are filled. The read position for each chat
 * channel is kept in persistent storage under a key built from the channel name.
 */
using System;
using System.Linq;
using Combat.Network.Requests.Chat;
using Combat.Network.Requests.Other;
using Common;
using Common.Constants;
using Common.Enum;
using Common.Localization.LanguageCode;
using Common.Logic;
using Common.NetworkCodes;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using LpClient.Achievement;
using LpClient.Alliance;
using LpClient.ChatSystem;
using LpClient.DailyReward;
using LpClient.DailyTasks;
using LpClient.Drone;
using LpClient.GalaxyMap;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GameEvents;
using LpClient.GameSystems;
using LpClient.GameSystems.Campaign;
using LpClient.HelpShift;
using LpClient.Localization;
using LpClient.LootDelivery;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.PushNotification;
using LpClient.PusherChannelWrapper;
using LpClient.UIRevamped.UnitUpgrade;
using LpClient.Utility.Generic;

namespace LpClient.Player
{
  public class OwnPlayerInitializer
  {
    readonly OwnBuildingManager _ownBuildingManager;
    readonly OwnPlayerManager _ownPlayerManager;

    public OwnPlayerInitializer(OwnBuildingManager ownBuildingManager, OwnPlayerManager ownPlayerManager)
    {
      _ownBuildingManager = ownBuildingManager;
      _ownPlayerManager = ownPlayerManager;
    }

    public void Initialize(System.Action onDone)
    {
      // onDone goes to the aggregator; this method returns as soon as the fetch has started,
      // before any data arrives.
      RequestAggregator.RequestAggregator aggregator = new RequestAggregator.RequestAggregator(onDone);

      aggregator.Add(new GetInitialDataRequest((short s, InitialDataCommon initialData) =>
      {
        ClientCache.InitialData = initialData;

        SingletonMonoBehaviourSimple<GalaxyMap.Manager.GalaxyBookmarkManager>.Instance.ClearBookmarks();

        // Must be created before _ownBuildingManager.Initialize below, which marks tutorial
        // checkpoints through it.
        ClientCache.CheckpointManager = new Tutorial.TutorialChecker.CheckpointManager(initialData.TutorialCheckpoints);
        MetricsWrapper.LogMetrics("session:" + initialData.SessionNumber);

        PlayerCommon player = initialData.Player;
        // The own player also becomes the currently selected player and the selected galaxy
        // object, so selection starts on the player's own entry.
        ClientCache.OwnPlayer = (PlayerInfo)player;
        ClientCache.CurrentSelectedPlayer = (PlayerInfo)player;
        ClientCache.CurrentSelectedNewGalaxyObjectCommon = new NewGalaxyObjectCommon
        {
          TargetId = player.Id,
          Type = (byte)GalaxyObjectType.Player,
        };

        MapManager.Initialize();
        Singleton<BotsLayoutManager>.Instance.Initialize();
        Singleton<DailyTaskController>.Instance.Start();
        SingletonMonoBehaviourSimple<RemoteNotificationManager>.Instance.Initialize();
        SingletonMonoBehaviourSimple<HelpShiftManager>.Instance.Initialize();
        Singleton<Transmission.TransmissionController>.Instance.FetchNews();
        CampaignCache.InitCache();
        GameSystems.MapCacheController.Initialize();
        Singleton<IAP.PurchaseManager>.Instance.Initialize();
        Singleton<GameSystems.GemGiftController>.Instance.Initialize(initialData.GemGifts);
        // Fills ClientCache.OwnBuildings; the chat callback later reads the planet level from the
        // building list loaded here.
        _ownBuildingManager.Initialize(initialData.Buildings);
        _ownPlayerManager.Units = initialData.Units;
        // The daily reward controller is created only outside the first session, so it stays unset
        // for new players.
        if (!ClientCache.IsPlayerFirstSession)
        {
          ClientCache.DailyRewardController = new DailyRewardController(ClientCache.OwnPlayer.Id, initialData.DailyReward, () => { });
        }
        Singleton<DroneController>.Instance.Initialize(initialData.DroneBuildProcesses);
        Singleton<UnitUpgradeController>.Instance.Load(initialData.UnitUpgrades);
        ClientCache.AchievementController = new AchievementController(initialData.Achievements, ClientCache.Environment);
        MapManager.Instance.CacheRepository.InitGalaxyMap(initialData.Clusters);
        MapManager.Instance.CacheRepository.GetClusterCacheById(initialData.Player.ClusterId);
        Events.Fire(new GameEvents.InheritedGameEvents.ParticipatedEventFetchedEvent(initialData.ParticipatedEvents));

        // The aggregator is passed on because completion is reported from the chat response, not
        // from this callback.
        InitializeChat(initialData, aggregator);

      }));
      aggregator.StartFetch();
    }

    static void InitializeChat(InitialDataCommon initialData, RequestAggregator.RequestAggregator aggregator)
    {
      // channelNames and ticks are parallel lists: entry i of ticks is the saved read position for
      // channel i, so the two must always be added together.
      var channelNames = new System.Collections.Generic.List<string>();
      var ticks = new System.Collections.Generic.List<string>();

      // Player channels
      if (initialData.Friends != null)
      {
        // Only friendships in the Friends status get a private chat channel; other statuses are
        // skipped.
        foreach (FriendCommon friend in initialData.Friends.Where(f => f.Status == (byte)FriendStatus.Friends))
        {
          string channelName = PusherChannelResolver.GetPlayerChatChannelName(initialData.Player.Id, friend.FriendPlayerId);
          channelNames.Add(channelName);
          string tick = GetTick(channelName);
          ticks.Add(tick);
        }
      }

      // Alliance channel
      if (initialData.Player.AllianceId != Guid.Empty)
      {
        // An empty alliance id means no alliance, so no alliance channel is requested.
        string allianceChatchannelName = PusherChannelResolver.GetAllianceChatChannelName(initialData.Player.AllianceId);
        channelNames.Add(allianceChatchannelName);

        string tick = GetTick(allianceChatchannelName);
        ticks.Add(tick);
      }

      // A missing Pusher socket id is sent as an empty string rather than null.
      string pusherSocketId = PusherWrapper.Instance.SocketId != null ? PusherWrapper.Instance.SocketId : string.Empty;

      Language selectedLanguage = Localization.LocalizationManager.GetSelectedLanguage();
      var oneSkyAppLanguageConverter = new OneSkyAppLanguageConverter();
      string code = oneSkyAppLanguageConverter.GetCode(selectedLanguage);

      MessageHandler.Instance.SendOperation(new GetChatDataRequest(
        channelNames.ToArray(),
        ticks.ToArray(),
        pusherSocketId,
        code,
        (returnCode, chatData) =>
        {
          Guid playerAllianceId = initialData.Player.AllianceId;

          if (chatData.ChatChannelDatas != null)
          {
            // The alliance channel is found by matching its TargetId against the player's alliance
            // id, and its auth value initializes the alliance cache.
            ChatChannelDataCommon chatChannelDataCommon = chatData.ChatChannelDatas.FirstOrDefault(c => c.TargetId == playerAllianceId);

            if (chatChannelDataCommon != null)
            {
              ClientCache.AllianceCache.Initialize(playerAllianceId, chatChannelDataCommon.Auth);
            }
          }

          OwnAllianceDataCache ownAllianceDataCache = ClientCache.AllianceCache.OwnAllianceData;

          // Alliance details, gem donation redeems and area event subscriptions are set up only
          // when the alliance cache reports membership.
          if (ownAllianceDataCache.IsInAlliance)
          {
            ownAllianceDataCache.Initialize(initialData.Alliance, initialData.Members, initialData.Stations, initialData.Relics, initialData.Boosts);
            ClientCache.GemDonationCache.InitializeGemDonationRedeems(initialData.AllianceGemDonationRedeems);
            AllianceAreaEventListener.Instance.SubscribeToEvents();
          }

          MetricsWrapper.SetAllianceDimension(ownAllianceDataCache.OwnAllianceRole);
          // Depends on the building list that was loaded before InitializeChat was called.
          MetricsWrapper.SetPlanetLevelDimesion(ClientCache.OwnBuildingManager.Planet.Level);

          ChatChannelManager.Instance.InitializeChannels(chatData);
          ChatSystem.FriendList.FriendList.Instance.InitializeFriends(initialData.Friends, chatData.ChatChannelDatas);
          AllianceToastNotificationListener.Instance.Hook(initialData.Player.AllianceId);
          ClientCache.EventCache.InitializeParticipatingEvents(initialData.ParticipatedEvents);
          LootDeliveryController.Instance.InitializeData(initialData.Captured);
          ClientCache.OwnCapturedPlanets.AddCapturedDataCommon(initialData.Captured);

          // Marks the initial-data step done only here, after every cache above has been filled.
          aggregator.Completed(MessageSubCode.GetInitialData);
        }));
    }

    static string GetTick(string channelName)
    {
      // The value is saved per channel under "LastMessageTicks:" followed by the channel name.
      string result = PersistentData.LoadData<string>("LastMessageTicks:" + channelName);
      if (result == null)
      {
        // With no saved value, a tick string derived from DateTime.MinValue is used as the default
        // read position.
        result = DateTimeHelpers.GetTicksFromMaxValue(DateTime.MinValue);
      }
      return result;
    }
  }
}
