/*
 * Builds the client's request pipeline when NetworkComponent calls Resolve. It first creates one
 * instance of each error handler, then chains them through the callback and response error
 * handlers into a daily task handler. That handler is handed to the timeout manager, batcher,
 * message handler and metric subscriber found on the same GameObject, and after that the Photon
 * custom types are registered. The class keeps no fields and Resolve has no guard, so a second
 * call builds every object again and calls each Initialize again.
 */
using System.Collections.Generic;
using LpClient.Metrics;
using LpClient.Network.ErrorHandlers;
using LpClient.Network.ErrorHandlers.AllianceBoost;
using LpClient.Network.ErrorHandlers.Alliance;
using LpClient.Network.ErrorHandlers.AllianceRole;
using LpClient.Network.ErrorHandlers.Leaderboard;
using LpClient.Network.ErrorHandlers.Login;
using LpClient.Network.ErrorHandlers.Player;
using LpClient.Network.ErrorHandlers.Relic;
using LpClient.Network.ErrorHandlers.Station;
using LpClient.Network.ErrorHandlers.StationBuilding;
using LpClient.Network.ErrorHandlers.ValidatePurchase;
using LpClient.Network.PhotonEngine;
using LpClient.Network.RequestSending;
using UnityEngine;
using Chat = LpClient.Network.ErrorHandlers.Chat;
using Event = LpClient.Network.ErrorHandlers.Event;
using Friends = LpClient.Network.ErrorHandlers.Friends;
using Raid = LpClient.Network.ErrorHandlers.Raid;


namespace LpClient.Network
{
    using Event = LpClient.Network.ErrorHandlers.Event;

    /// <summary>
    /// Builds the request and response pipeline once and registers Photon custom types.
    /// </summary>
    public class NetworkCompositionRoot : MonoBehaviour
    {
        /// <summary>
        /// NetworkComponent calls this from InitializeNetworkComponents, before the
        /// ServerStatusFetcher is created, so the whole pipeline is in place before a server
        /// address is fetched.
        /// </summary>
        public void Resolve(NetworkComponent networkComponent)
        {
            // Message handlers are set up before custom types are registered.
            InitializeMessageHandlers();
            RegisterTypes();
        }

        /// <summary>
        /// Creation order follows the constructor dependencies: error handlers, sender, callback
        /// handler, response error handler, then the daily task handler that the timeout manager
        /// uses.
        /// </summary>
        private void InitializeMessageHandlers()
        {
            // The handler list comes first because ResponseErrorHandler takes it in its
            // constructor, and no other object created here needs it.
            var errorHandlers = RegisterErrorHandlers();
            // RequestSender takes no arguments here, and the only place it is passed is
            // CallBackHandler.
            var requestSender = new RequestSender();
            // This one callBackHandler is shared by ResponseErrorHandler, DailyTaskRequestHandler
            // and NetworkMetricSubscriber, so replacing it in one place without the others would
            // split them onto different instances.
            var callBackHandler = new CallBackHandler(requestSender);
            var responseErrorHandler = new ResponseErrorHandler(errorHandlers, callBackHandler);
            // Besides the callback and response error handlers, the daily task handler also
            // receives this component itself.
            var dailyTaskRequestHandler = new DailyTaskRequestHandler(callBackHandler, responseErrorHandler, this);

            // MessageTimeOutManager, RequestBatcher and NetworkMetricSubscriber must be on the
            // same GameObject or the Initialize calls hit null.
            var messageTimeOutManager = GetComponent<MessageTimeOutManager>();
            // The same dailyTaskRequestHandler object is passed as both arguments of Initialize.
            messageTimeOutManager.Initialize(dailyTaskRequestHandler, dailyTaskRequestHandler);

            // GetComponent returns null when the component is missing, and the next call would
            // then throw before MessageHandler is ever initialized.
            var requestBatcher = GetComponent<RequestBatcher>();
            // The batcher is initialized with the timeout manager, so the timeout manager must be
            // initialized first, as it is above.
            requestBatcher.Initialize(messageTimeOutManager);

            // The queue is passed MessageHandler.Instance, which is only initialized on the next
            // line with that queue.
            var requestQueue = new RequestQueue(MessageHandler.Instance, requestBatcher);
            // After this call MessageHandler.Instance holds the queue, the queue holds the batcher
            // and the batcher holds the timeout manager, which in turn holds the daily task
            // handler.
            MessageHandler.Instance.Initialize(requestQueue, messageTimeOutManager);

            // Initialized last; it needs only the shared callBackHandler, which exists by now.
            var testMetricSubscriber = GetComponent<NetworkMetricSubscriber>();
            testMetricSubscriber.Initialize(callBackHandler);
        }

        /// <summary>
        /// Holds one instance of each handler and passes the list to the response error handler; a
        /// request type whose handler is absent here gets no specific handling from this list.
        /// </summary>
        private List<ErrorHandler> RegisterErrorHandlers()
        {
            // The list opens with a plain DefaultErrorHandler; entries such as
            // DoDamageAllianceAttackErrorHandler derive from DefaultErrorHandler and name their
            // request type through the MessageSubCode override, so a new request type gets its
            // specific handling only once its handler is added to this list.
            var errorHandlers = new List<ErrorHandler>
            {
                new DefaultErrorHandler(),

                //AllianceBoost 
                new ActivatePlanetCultivatorErrorHandler(),
                new GetPersonalAllianceBoostErrorHandler(),

                //Alliance 
                new GetAllianceErrorHandler(),
                new GetAllianceMembersErrorHandler(),
                new CreateAllianceErrorHandler(),
                new KickFromAllianceErrorHandler(),
                new JoinAllianceErrorHandler(),
                new MoveInAllianceErrorHandler(),
                new StartEditModeErrorHandler(),
                new StopEditModeErrorHandler(),
                new GetEditorErrorHandler(),
                new InviteToAllianceErrorHandler(),

                //AllianceRole
                new AssignLeaderErrorHandler(),
                new PromoteToOfficerErrorHandler(),
                new PromoteToConstuctorErrorHandler(),
                new DemoteToConstructorErrorHandler(),
                new DemoteToMemberErrorHandler(),

                //Raid
                new Raid.GetRaidParticipantErrorHandler(),
                new Raid.GetLatestAllianceAttackErrorHandler(),
                new Raid.EndAllianceAttackErrorHandler(),
                new Raid.StartRaidErrorHandler(),
                new Raid.ScoutAllianceErrorHandler(),
                new Raid.DoDamageAllianceAttackErrorHandler(),

                //Station
                new ActivateStationErrorHandler(),
                new DeactivateStationErrorHandler(),
                new CreateAllianceStationErrorHandler(),
                new UpgradeStationErrorHandler(),
                new ContributeStationUpgradeErrorHandler(),
                new ContributeStationRepairErrorHandler(),
                new StartStationRepairErrorHandler(),

                //Chat
                new Chat.PostMessageErrorHandler(),
                new Chat.GetChatHistoryErrorHandler(),
                new Chat.AuthenticateForChannelErrorHandler(),
                
                //Event
                new Event.GetEventLootShipRewardsErrorHandler(),
                new Event.GetAllianceEventStatusErrorHandler(),
                new Event.GetBigEventStatusErrorHandler(),
                new Event.GetFfaEventStatusErrorHandler(),
                new Event.JoinAllianceEventErrorHandler(),
                new Event.JoinBigEventErrorHandler(),
                new Event.JoinFfaEventErrorHandler(),
                new Event.GetEventErrorHandler(),
                new Event.DoEventDamageErrorHandler(),
                new Event.InviteToEventErrorHandler(),
                new Event.GetSharedEventParticipantsErrorHandler(),
                
                //Friends
                new Friends.GetFriendByNameErrorHandler(),
                new Friends.GetFriendsErrorHandler(),
                new Friends.FriendOperationErrorHandler(),

                //Leaderboard
                new GetGlobalBoardErrorHandler(),
                new GetGlobalDailyBoardErrorHandler(),
                new GetLocalBoardErrorHandler(),
                new GetLocalDailyBoardErrorHandler(),
                new GetFriendBoardErrorHandler(),
                new GetAllianceBoardErrorHandler(),
                new GetAllianceMemberBoardErrorHandler(),

                //Login
                new ConnectGameCenterErrorHandler(),
                new LoadExistingAccountGameCenterErrorHandler(),
                new ConnectFacebookErrorHandler(),
                new ConnectGooglePlayErrorHandler(),
                new LoadExistingAccountGooglePlayErrorHandler(),
                new LoginWithDeviceIdErrorHandler(), 
                
                //Player
                new CreatePlayerErrorHandler(),
				new StartRaidAttackErrorHandler(),
                new RedeemChestErrorHandler(),

                //Relic
                new ActivateRelicErrorHandler(),
                new DeactivateRelicErrorHandler(),
                new SellRelicErrorHandler(),

                //Station Building
                new StartStationBuildingHealErrorHandler(),
                new ContributeToStationBuildingHealErrorHandler(),
                new MoveStationBuildingErrorHandler(),

                //IAP
                new ValidateAppStoreReceiptRequestErrorHandler(),
                new ValidateGooglePlayPurchaseRequestErrorHandler()
            };

            // A new list is built on every call, so each Resolve gives ResponseErrorHandler fresh
            // handler instances.
            return errorHandlers;
        }

        /// <summary>
        /// Runs after InitializeMessageHandlers, so if a GetComponent call there fails, the custom
        /// types are never registered.
        /// </summary>
        private void RegisterTypes()
        {
            // A static call on CustomTypes, so it registers the client's custom types without
            // reference to this component or its GameObject.
            CustomTypes.RegisterCustomTypesOnClient();
        }
    }
}
