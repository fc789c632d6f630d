/*
 * Listens on one alliance's chat channel and turns each named alliance push event into a message
 * adapter built from the received JSON. The constructor registers every handler on the Channel
 * that the base class creates. Each handler runs synchronously: it builds the adapter, may pass it
 * to the inherited FireChatMessageEvent, and then raises at most one typed event. Chat listeners
 * therefore get plain "chat:message" pushes and 24 of the 33 alliance notifications through one
 * OnChatMessageEvent stream. Some events skip chat, the gem donation has no typed event, and
 * HandleLeaveAlliance removes the channel that all these handlers were registered on.
 */
using System;
using Common.Logic;
using LpClient.ChatSystem;
using LpClient.PusherChannelWrapper.PushMessageModels;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Base;
using LpClient.PusherChannelWrapper.PushMessageModels.Alliance.Raid;

namespace LpClient.PusherChannelWrapper.PushChannel
{
    /// <summary>
    /// Alliance chat channel that turns each "alliance:*" push event into an adapter, usually posts
    /// it to chat, then raises the matching typed event.
    /// </summary>
    public class AlliancePushChannel : ChatPushChannel
    {
        /// <summary>
        /// Assigned once in the constructor and never changed elsewhere in this class; it is the
        /// same id the channel name was derived from, so it tells which alliance the received
        /// events belong to.
        /// </summary>
        public Guid AllianceId { get; private set; }

        #region Delegates

        #region Generic

        /// <summary>
        /// One delegate type serves all fifteen station events, so each concrete adapter raised
        /// through it, such as ActivateStationPushMessageAdapter, has to convert to
        /// AllianceStationPushMessageAdapter.
        /// </summary>
        public delegate void StationPushEvent(AllianceStationPushMessageAdapter pushMessage);

        /// <summary>
        /// Shared by join, leave, kick and raid start, so RaidStartedPushMessageAdapter must also
        /// convert to PlayerActionPushMessageAdapter.
        /// </summary>
        public delegate void PlayerPushEvent(PlayerActionPushMessageAdapter pushMessage);

        /// <summary>
        /// All ten relic events use this type, covering both the relic raid results and relic
        /// activation, attack, acquisition, sale and theft.
        /// </summary>
        public delegate void RelicPushEvent(AllianceRelicPushMessageAdapter pushMessage);

        /// <summary>
        /// Promotion and demotion share this delegate, so a subscriber that must tell them apart
        /// has to attach to OnPlayerPromoted and OnPlayerDemoted separately.
        /// </summary>
        public delegate void PlayerPromotionPushEvent(AlliancePlayerPromotionPushMessageAdapter pushMessage);

        public delegate void RaidedPushEvent(DefenderStationRaidLostPushMessageAdapter pushMessage);

        public delegate void EventPushEvent(EventInvitePushMessageAdapter pushMessage);

        #endregion

        #region Station

        /// <summary>
        /// Every event starts with an empty delegate, so raising one with no subscribers never
        /// throws a null reference and needs no null check.
        /// </summary>
        public event StationPushEvent OnStationContributed = delegate { };

        public event StationPushEvent OnStationRepairContributed = delegate { };

        public event StationPushEvent OnStationUnderAttack = delegate { };

        public event StationPushEvent OnStationActivated = delegate { };

        public event StationPushEvent OnStationDeactivated = delegate { };

        public event StationPushEvent OnStationBuildStarted = delegate { };

        public event StationPushEvent OnStationBuildFinished = delegate { };

        public event StationPushEvent OnStationUpgradeStarted = delegate { };

        public event StationPushEvent OnStationUpgradeFinished = delegate { };

        public event StationPushEvent OnStationRepairStarted = delegate { };

        public event StationPushEvent OnStationRepairFinished = delegate { };

        /// <summary>
        /// Each of the four station raid result events below has its own adapter class and is
        /// raised from an event name with a second colon, such as
        /// "alliance:defender_station_raid:lost".
        /// </summary>
        public event StationPushEvent OnDefenderStationRaidLost = delegate { };

        public event StationPushEvent OnDefenderStationRaidWon = delegate { };

        public event StationPushEvent OnAttackerStationRaidLost = delegate { };

        public event StationPushEvent OnAttackerStationRaidWon = delegate { };

        #endregion

        #region Relic

        /// <summary>
        /// Attacker and defender outcomes are separate events, so a client that wants every relic
        /// raid result must subscribe to all four.
        /// </summary>
        public event RelicPushEvent OnDefenderRelicRaidLost = delegate { };

        public event RelicPushEvent OnDefenderRelicRaidWon = delegate { };

        public event RelicPushEvent OnAttackerRelicRaidLost = delegate { };

        public event RelicPushEvent OnAttackerRelicRaidWon = delegate { };

        public event RelicPushEvent OnRelicUnderAttack = delegate { };

        public event RelicPushEvent OnRelicAcquired = delegate { };

        public event RelicPushEvent OnRelicSold = delegate { };

        public event RelicPushEvent OnRelicStolen = delegate { };

        public event RelicPushEvent OnRelicActivated = delegate { };

        public event RelicPushEvent OnRelicDeactivated = delegate { };

        #endregion

        #region Player
        
        public event PlayerPromotionPushEvent OnPlayerPromoted = delegate { };

        public event PlayerPromotionPushEvent OnPlayerDemoted = delegate { };

        public event PlayerPushEvent OnPlayerJoin = delegate { };

        public event PlayerPushEvent OnPlayerLeave = delegate { };

        public event PlayerPushEvent OnPlayerKicked = delegate { };

        public event PlayerPushEvent OnRaidStarted = delegate { };

        #endregion

        #region Event

        public event EventPushEvent OnEventInvited = delegate { };

        #endregion

        #endregion

        #region Constructor & base overrides

        /// <summary>
        /// The channel name is derived from the alliance id, so one instance serves exactly one
        /// alliance for its lifetime.
        /// </summary>
        public AlliancePushChannel(PusherWrapper pusher, Guid allianceId, string auth = "")
            : base(pusher, PusherChannelResolver.GetAllianceChatChannelName(allianceId), auth)
        {
            // The base constructor has already built the channel and subscribed "chat:message"
            // before this line runs.
            this.AllianceId = allianceId;
            
            // Each handler builds the adapter once and hands the same object to both the chat
            // listeners and the typed listeners, so a change made by one listener is seen by the
            // other.
            this.Channel.SubscribeToEvent("alliance:event_join", json =>
            {
                // The adapter is built from the raw JSON string the channel passes in; if its
                // constructor throws, neither chat nor typed listeners are raised for this push.
                var pushMessage = new AllianceEventInvitePushMessageAdapter(json);

                // Chat listeners are raised before the typed event, so chat shows the entry before
                // any typed reaction runs.
                this.FireChatMessageEvent(pushMessage);
                // An invitation adapter is raised through the EventInvite delegate type, so
                // subscribers receive it as EventInvitePushMessageAdapter.
                this.OnEventInvited(pushMessage);
            });


            #region Station

            // Every handler below builds a new adapter for each push it receives, so no adapter
            // object is shared between two pushes.
            this.Channel.SubscribeToEvent("alliance:station_activate", json =>
            {
                // This adapter goes to FireChatMessageEvent, which takes ChatMessageBase, and to
                // OnStationActivated, which takes AllianceStationPushMessageAdapter, so it must
                // convert to both; the same holds for every adapter that takes both paths.
                var pushMessage = new ActivateStationPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                // Nothing catches exceptions between the two calls, so a chat subscriber that
                // throws stops this typed event from being raised for that push.
                this.OnStationActivated(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:station_deactivate", json =>
            {
                var pushMessage = new DeactivateStationPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnStationDeactivated(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:station_under_attack", json =>
            {
                var pushMessage = new StationUnderAttackPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnStationUnderAttack(pushMessage);
            });
            
            this.Channel.SubscribeToEvent("alliance:station_build_started", json => {
                var pushMessage = new StationBuildStartedPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnStationBuildStarted(pushMessage);
            });

            // Build and upgrade each have a started and a finished event, and unlike repair, both
            // of their finished events also reach chat.
            this.Channel.SubscribeToEvent("alliance:station_build_finished", json => {
                var pushMessage = new StationBuildFinishedPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnStationBuildFinished(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:station_upgrade_started", json => {
                var pushMessage = new StationUpgradeStartedPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnStationUpgradeStarted(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:station_upgrade_finished", json => {
                var pushMessage = new StationUpgradeFinishedPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnStationUpgradeFinished(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:station_repair_started", json => {
                var pushMessage = new StationRepairStartedPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnStationRepairStarted(pushMessage);
            });

            // Repair finished raises only the typed event and adds no chat entry.
            this.Channel.SubscribeToEvent("alliance:station_repair_finished", json => {
                // Because this adapter never takes the chat path, it only needs to convert to
                // AllianceStationPushMessageAdapter.
                var pushMessage = new StationRepairFinishedPushMessageAdapter(json);
                
                this.OnStationRepairFinished(pushMessage);
            });

            // A raid start is raised through a player event even though the message comes from the
            // station group.
            this.Channel.SubscribeToEvent("alliance:raid_started", json => {
                // RaidStartedPushMessageAdapter must convert to ChatMessageBase for chat and to
                // PlayerActionPushMessageAdapter for OnRaidStarted.
                var pushMessage = new RaidStartedPushMessageAdapter(json);
                
                this.FireChatMessageEvent(pushMessage);
                this.OnRaidStarted(pushMessage);
            });

            // Raid result names add a second colon before the outcome, unlike the other names
            // registered here. A handler is registered for each side and outcome: four for
            // stations and four for relics.
            this.Channel.SubscribeToEvent("alliance:attacker_station_raid:won", json =>
            {
                var pushMessage = new AttackerStationRaidWonPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnAttackerStationRaidWon(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:attacker_station_raid:lost", json =>
            {
                var pushMessage = new AttackerStationRaidLostPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnAttackerStationRaidLost(pushMessage);
            });

            // Defender station raid results raise only the typed event; only the attacker side
            // adds a chat entry.
            this.Channel.SubscribeToEvent("alliance:defender_station_raid:won", json =>
            {
                var pushMessage = new DefenderStationRaidWonPushMessageAdapter(json);

                this.OnDefenderStationRaidWon(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:defender_station_raid:lost", json =>
            {
                var pushMessage = new DefenderStationRaidLostPushMessageAdapter(json);

                this.OnDefenderStationRaidLost(pushMessage);
            });

            
            #endregion

            #region Relic

            // None of the four relic raid results add a chat entry; they reach only typed
            // subscribers.
            this.Channel.SubscribeToEvent("alliance:attacker_relic_raid:won", json =>
            {
                var pushMessage = new AttackerRelicRaidWonPushMessageAdapter(json);

                this.OnAttackerRelicRaidWon(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:attacker_relic_raid:lost", json =>
            {
                var pushMessage = new AttackerRelicRaidLostPushMessageAdapter(json);

                this.OnAttackerRelicRaidLost(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:defender_relic_raid:won", json =>
            {
                var pushMessage = new DefenderRelicRaidWonPushMessageAdapter(json);

                this.OnDefenderRelicRaidWon(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:defender_relic_raid:lost", json =>
            {
                var pushMessage = new DefenderRelicRaidLostPushMessageAdapter(json);

                this.OnDefenderRelicRaidLost(pushMessage);
            });

            #endregion

            #region Player

            // Join, leave and kick each have their own adapter class but are raised through the
            // shared PlayerPushEvent type, and all three go to chat first.
            this.Channel.SubscribeToEvent("alliance:player_join", json =>
            {
                var pushMessage = new PlayerJoinedPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnPlayerJoin(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:player_leave", json =>
            {
                var pushMessage = new PlayerLeftPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnPlayerLeave(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:player_kicked", json =>
            {
                var pushMessage = new PlayerKickedPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnPlayerKicked(pushMessage);
            });

            // A gem donation adds a chat entry only; there is no typed event for it.
            this.Channel.SubscribeToEvent("alliance:gem_donation", json =>
            {
                // This adapter goes only to FireChatMessageEvent, so it only needs to convert to
                // ChatMessageBase. In this class the chat stream is the only place donations
                // appear.
                var pushMessage = new AllianceGemDonationPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
            });
            
            // The relic activation, attack, acquisition, theft and sale handlers sit in the Player
            // region but raise relic events, and unlike the four relic raid results they do add
            // chat entries.
            this.Channel.SubscribeToEvent("alliance:relic_activate", json =>
            {
                var pushMessage = new ActivateRelicPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnRelicActivated(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:relic_deactivate", json =>
            {
                var pushMessage = new DeactivateRelicPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnRelicDeactivated(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:relic_under_attack", json =>
            {
                var pushMessage = new RelicUnderAttackPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnRelicUnderAttack(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:relic_acquired", json =>
            {
                var pushMessage = new RelicAcquiredPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnRelicAcquired(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:relic_stolen", json =>
            {
                var pushMessage = new RelicStolenPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnRelicStolen(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:relic_sold", json =>
            {
                var pushMessage = new RelicSoldPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnRelicSold(pushMessage);
            });

            // Promotion and demotion pass through chat and then through the
            // PlayerPromotionPushEvent type, so these adapters must convert to both
            // ChatMessageBase and AlliancePlayerPromotionPushMessageAdapter.
            this.Channel.SubscribeToEvent("alliance:player_promote", json =>
            {
                var pushMessage = new PlayerPromotedPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnPlayerPromoted(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:player_demote", json =>
            {
                var pushMessage = new PlayerDemotedPushMessageAdapter(json);

                this.FireChatMessageEvent(pushMessage);
                this.OnPlayerDemoted(pushMessage);
            });

            // Contributions to a station build or repair raise only the typed event and add no
            // chat entry.
            this.Channel.SubscribeToEvent("alliance:station_contributed", json =>
            {
                // Station contributions are raised through the same StationPushEvent type as the
                // build and repair lifecycle events, even though they are registered in the Player
                // region.
                var pushMessage = new StationContributedPushMessageAdapter(json);

                this.OnStationContributed(pushMessage);
            });

            this.Channel.SubscribeToEvent("alliance:station_repair_contributed", json =>
            {
                var pushMessage = new StationRepairContributedPushMessageAdapter(json);

                this.OnStationRepairContributed(pushMessage);
            });

            #endregion
        }

        #endregion
        
        /// <summary>
        /// Removes the underlying channel; this object holds no handlers of its own to clear, and
        /// its events keep their subscribers.
        /// </summary>
        public void HandleLeaveAlliance()
        {
            // Handlers are registered only in the constructor, and nothing in this class registers
            // them again, so this object offers no way to resume listening after the channel is
            // removed.
            this.Channel.RemoveChannel();
        }
    }
}
