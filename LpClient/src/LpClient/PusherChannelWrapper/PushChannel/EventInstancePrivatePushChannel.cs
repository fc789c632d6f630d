/*
 * Chat channel for one event instance that also turns three server event types into typed C#
 * events. Player join and attack-start payloads become ActivePlayer objects. Progress payloads
 * become EventProgressData tagged with this channel's instance id. Each handler is registered in
 * the constructor on the Channel the base class created. Dispose releases the subscription through
 * the inherited Unsubscribe.
 */
using System;
using Common.Logic;
using CommonData;
using CommonData.TypeEnums.Events;

namespace LpClient.PusherChannelWrapper.PushChannel
{
    public class EventInstancePrivatePushChannel : ChatPushChannel, IDisposable
    {
        private readonly Guid _instanceId;

        public EventInstancePrivatePushChannel(Guid instanceId, PusherWrapper pusherWrapper)
            : base(pusherWrapper, PusherChannelResolver.GetEventInstanceChatChannelName(instanceId))
        {
            _instanceId = instanceId;

            // Join and attack-start payloads share one shape, so both handlers go through
            // DeserializeActivePlayer and differ only in which event they raise.
            Channel.SubscribeToEvent("event:player_join",
                                     json =>
                                         {
                                             ActivePlayer activePlayer = DeserializeActivePlayer(json);
                                             OnPlayerJoined(activePlayer);
                                         });

            Channel.SubscribeToEvent("event:player_start_attack",
                                     json =>
                                     {
                                         ActivePlayer activePlayer = DeserializeActivePlayer(json);
                                         OnPlayerStartedAttack(activePlayer);
                                     });

            Channel.SubscribeToEvent("event:progress_update",
                                     json =>
                                         {
                                             // Each missing key falls back to an empty string. For
                                             // EventSubType, Enum.Parse then throws
                                             // ArgumentException, and for ProgressPercentage,
                                             // int.Parse throws FormatException, so a malformed
                                             // payload does not reach OnProgressUpdate.
                                             var dictionary = MiniJsonExtensions.dictionaryFromEscapedJson(json);
                                             var eventName = DataFactoryHelper.GetDictonaryValue(dictionary, "EventName",
                                                                                                 string.Empty);
                                             var subType =
                                                 (EventSubType)
                                                 Enum.Parse(typeof (EventSubType),
                                                            DataFactoryHelper.GetDictonaryValue(dictionary,
                                                                                                "EventSubType",
                                                                                                string.Empty));

                                             // The percentage arrives as a string and is parsed
                                             // here. For example, ProgressPercentage "75" yields
                                             // 75, and it is passed on without range checking.
                                             var percentage = int.Parse(DataFactoryHelper.GetDictonaryValue(dictionary,
                                                                                                            "ProgressPercentage",
                                                                                                            string.Empty));

                                             var progressData = new EventProgressData(eventName, subType, percentage);

                                             // The instance id is passed along so a listener
                                             // attached to several instance channels can tell
                                             // which event the progress belongs to.
                                             OnProgressUpdate(_instanceId, progressData);
                                         });
        }

        #region Event handling

        public delegate void EventPlayerEventDelegate(ActivePlayer activePlayer);

        /// <summary>
        /// No-op defaults let the handlers raise these events even when no listener is attached.
        /// </summary>
        public event EventPlayerEventDelegate OnPlayerJoined = a => { };
        public event EventPlayerEventDelegate OnPlayerStartedAttack = a => { };

        public delegate void EventProgressEventDelegate(Guid instanceId, EventProgressData eventProgressData);

        public event EventProgressEventDelegate OnProgressUpdate = (a, b) => { };

        #endregion

        public void Dispose()
        {
            Unsubscribe();
        }

        #region Private methods

        /// <summary>
        /// Builds an ActivePlayer from the PlayerId and Name fields. A missing PlayerId becomes an
        /// empty string, which the Guid string constructor rejects with FormatException. A missing
        /// Name just yields an empty name.
        /// </summary>
        private static ActivePlayer DeserializeActivePlayer(string json)
        {
            var dictionary = MiniJsonExtensions.dictionaryFromEscapedJson(json);
            var playerId = new Guid(DataFactoryHelper.GetDictonaryValue(dictionary, "PlayerId", string.Empty));
            var name = DataFactoryHelper.GetDictonaryValue(dictionary, "Name", string.Empty);
            var activePlayer = new ActivePlayer(playerId, name);
            return activePlayer;
        }

        #endregion
    }
}
