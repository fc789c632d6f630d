/*
 * Starts OneSignal push handling once the Login state has finished loading, then routes incoming
 * notifications to registered callbacks, Helpshift, the event cache and tap metrics. Initialize
 * must run first; its listener starts a coroutine that waits out the loading screen, unsubscribes,
 * configures OneSignal and asks for ids. IdsAvailable stores the OneSignal player id that
 * RegisterLanguageCode puts into its REST URL.
 */
using BestHTTP;
using CommonData;
using TypeEnums = CommonData.TypeEnums;
using LpClient.ClientLogic;
using LpClient.Event;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using GameStateType = LpClient.GameState.GameState;
using LpClient.HelpShift;
using LpClient.Localization;
using LpClient.Metrics;
using LpClient.Network;
using LpClient.Utility.Generic;
using OneSignalPush.MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace LpClient.PushNotification
{
    public class RemoteNotificationManager : SingletonMonoBehaviourSimple<RemoteNotificationManager>
    {
        /// <summary>
        /// Filled by RegisterCallBack and invoked in registration order for every received
        /// notification; nothing removes entries.
        /// </summary>
        private readonly List<Action<string, Dictionary<string, object>>> _callBacks = new List<Action<string, Dictionary<string, object>>>();

        private string OneSignalAppId
        {
            get
            {
                // Picks the dev or live OneSignal app id from the environment flag; the same value
                // goes to StartInit and into the language update body.
                return EnvironmentLogic.IsTestEnviroment
                    ? "YOUR_ONESIGNAL_DEV_APP_ID"  //dev app id
                    : "YOUR_ONESIGNAL_LIVE_APP_ID"; //live app id
            }
        }

        /// <summary>
        /// Empty until IdsAvailable runs; RegisterLanguageCode builds its URL from it, so an
        /// earlier call targets the players path with no id.
        /// </summary>
        private string _ownPlayerOneSignalId = string.Empty;

        public void RegisterCallBack(Action<string, Dictionary<string, object>> callBack)
        {
            _callBacks.Add(callBack);
        }

        public void Initialize()
        {
            GameEvents.Events.AddListener<GameStatePostSwitchFinishedLoadingEvent>(
                HandleGameStatePostSwitchFinishedLoadingEvent);
        }

        private void HandleGameStatePostSwitchFinishedLoadingEvent(GameStatePostSwitchFinishedLoadingEvent e)
        {
            if (e.ToState == GameStateType.Login)
            {
                StartCoroutine(InitializeCoroutine());
            }
        }

        private IEnumerator InitializeCoroutine()
        {
            // Polls once per frame until the loading screen is gone, so OneSignal starts only
            // after loading is hidden.
            while (GameStateManager.Instance.LoadingManager.IsShowingLoading())
            {
                yield return null;
            }

            // Removing the listener here means later Login switches don't initialize OneSignal
            // again.
            GameEvents.Events.RemoveListener<GameStatePostSwitchFinishedLoadingEvent>(
                HandleGameStatePostSwitchFinishedLoadingEvent);

            // In-focus display None stops OneSignal from showing its own alert while the app is in
            // the foreground; the received and opened handlers still run.
            OneSignal.StartInit(OneSignalAppId)
                .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None)
                .HandleNotificationReceived(HandleNotificationReceived)
                .HandleNotificationOpened(HandleNotificationOpened)
                .EndInit();

            OneSignal.SendTag("playerId", ClientCache.OwnPlayer.Id.ToString());

            OneSignal.IdsAvailable(IdsAvailable);
        }

        public void RegisterLanguageCode(string languageCode)
        {
            // Updates this device's record through the OneSignal REST API with a PUT; the response
            // callback ignores the result.
            var url = new Uri("https://onesignal.com/api/v1/players/" + _ownPlayerOneSignalId);

            var request = new HTTPRequest(url, HTTPMethods.Put, (r, response) =>
            {
            });
            // The body is built by concatenation, e.g. {"app_id" : "<app id>", "language":"en" }
            // for the code en.
            request.RawData = Encoding.UTF8.GetBytes("{\"app_id\" : \"" + OneSignalAppId + "\", \"language\":\"" + languageCode + "\" }");
            request.AddHeader("Content-Type", "application/json");
            request.Send();
        }

        #region Remote Notification Providers

        #region ___ OneSignal Notification ___

        private void IdsAvailable(string playerId, string pushToken)
        {
            _ownPlayerOneSignalId = playerId;

            // Shares the OneSignal push token with Helpshift, whose pushes are later picked out by
            // HandleHelpshiftNotification.
            HelpShiftManager.Instance.RegisterDeviceToken(pushToken);

            var currentGameLanguage = LocalizationManager.GetSelectedLanguage();
            var converter = new Common.Localization.LanguageCode.OneSignalLanguageConverter();
            RegisterLanguageCode(converter.GetCode(currentGameLanguage));
        }
        
        private void HandleNotificationReceived(OSNotification notification)
        {
            var additionalData = notification.payload.additionalData;

            // Each callback gets the body text and the raw additional data, which may be null;
            // callbacks run before the data is routed.
            foreach (var callBack in _callBacks)
            {
                callBack(notification.payload.body, additionalData);
            }

            LogNotification(notification.payload);
            // Passing false keeps a notification that was only received out of the tap metrics.
            HandleAdditionalData(additionalData, false);
        }

        private void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            LogNotification(result.notification.payload);
            HandleAdditionalData(result.notification.payload.additionalData, true);
            HandleAction(result.action.actionID);
        }

        private void HandleAction(string triggeredActionId)
        {
            if(string.IsNullOrEmpty(triggeredActionId))
            {
                return;
            }
        }

        private void LogNotification(OSNotificationPayload payload)
        {
            if(payload == null)
            {
                return;
            }

            var title = payload.title;
            var message = payload.body;
        }

        private void HandleAdditionalData(Dictionary<string, object> additionalData, bool isNotificationOpened)
        {
            // Returning on null lets the helpers below index the dictionary without their own null
            // checks.
            if(additionalData == null)
            {
                return;
            }
            
            var formatedString = Json.Serialize(additionalData);

            HandleHelpshiftNotification(additionalData);
            HandleEventNotification(additionalData);

            if(isNotificationOpened)
            {
                HandleMetrics(additionalData);
            }
        }

        private void HandleMetrics(Dictionary<string, object> additionalData)
        {
            if(additionalData.ContainsKey("notificationType"))
            {
                // Convert.ToInt32 accepts whatever numeric type the JSON parser produced.
                // Concatenating the enum logs its name, e.g.
                // notification:tapped:ReminderLogout3Days; a value with no enum member is logged
                // as its number.
                var notificationType = Convert.ToInt32(additionalData["notificationType"]);
                var type = (TypeEnums.NotificationType)notificationType;
                MetricsWrapper.LogMetrics("notification:tapped:" + type);
            }
        }

        private void HandleHelpshiftNotification(Dictionary<string, object> pushNotificationData)
        {
            // Equals compares the stored object with the string, so only a string value of exactly
            // helpshift matches.
            if (pushNotificationData.ContainsKey("origin") && pushNotificationData["origin"].Equals("helpshift"))
            {
                HelpShiftManager.Instance.HandlePushNotification(pushNotificationData);
            }
        }

        private void HandleEventNotification(Dictionary<string, object> pushNotificationData)
        {
            // All four keys must be present; a payload missing any of them is not treated as an
            // event notification.
            if (pushNotificationData.ContainsKey("name") &&
                pushNotificationData.ContainsKey("type") &&
                pushNotificationData.ContainsKey("clusterId") &&
                pushNotificationData.ContainsKey("areaId"))
            {
                var name = pushNotificationData["name"].ToString();
                var type = pushNotificationData["type"].ToString();
                var clusterId = pushNotificationData["clusterId"].ToString();
                var areaId = pushNotificationData["areaId"].ToString();

                var eventNotification = new EventNotification(name, type, clusterId, areaId);
                ClientCache.EventCache.AddEventNotification(eventNotification);
            }
        }

        #endregion

        #endregion
    }
}
