/*
 * Handles the user-creation confirmation by sending a create-player request with the chosen name,
 * and on error retries up to a configured limit. On a success result, OnPlayerCreated marks the
 * player as created and in a first session, stores the creation time, connects the game service
 * and only then acknowledges the event. Once the retry limit is reached, a one-button popup is
 * shown whose accept button reloads the game.
 */
using System;
using Common.Constants;
using Common.Enum;
using Common.Logic;
using Common.NetworkCodes;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameSystems;
using LpClient.GameSystems.Social;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
    public class UserCreateConfirmSubscriber : MonoBehaviour
    {
        /// <summary>
        /// Key under which the player's creation time, taken from server time, is saved to
        /// persistent data.
        /// </summary>
        public static string PLAYER_CREATION_DATE_KEY = "PlayerCreationDate";


        /// <summary>
        /// Guards OnEnable so the listener is added only once; OnDisable removes it and clears the
        /// flag.
        /// </summary>
        private bool _isSubscribed;

        void OnEnable()
        {
            if(!_isSubscribed)
            {
                Events.AddListener<UserCreationConfirmEvent>(HandleUserCreateConfirmEvent);
                _isSubscribed = true;
            }
        }

        void OnDisable()
        {
            Events.RemoveListener<UserCreationConfirmEvent>(HandleUserCreateConfirmEvent);
            _isSubscribed = false;
        }

        void HandleUserCreateConfirmEvent(UserCreationConfirmEvent e)
        {
            CreatePlayerWithRetries (e, 0);
        }

        void CreatePlayerWithRetries(UserCreationConfirmEvent e, int retries)
        {
            //Each time a request is sent out, increment retries by 1. Pass on to callbacks when recursing.
            //If we have reached limit of retries, throw a popup.
            if (retries < Conf.Instance.NetworkConstant.CreatePlayerRetries) 
            {
                // Runs on a request error and starts the next attempt with a count one higher,
                // which builds a new request and a new handler each time.
                Action<ErrorCode, byte> errorHandler = (errorCode, s) => {
                    // The retry count is passed down through the recursion; with a limit of 3,
                    // requests go out at counts 0, 1 and 2, and the third failure reaches the
                    // popup.
                    CreatePlayerWithRetries (e, ++retries);
                };
                MessageHandler.Instance.SendOperation( new CreatePlayerRequest(e.Name, createPlayerResult =>
                {
                    if (createPlayerResult == (short)RequestResult.Success)
                    {
                        OnPlayerCreated(e);
                    }
                }, errorHandler));
            }
            else 
            {
                // Closing through the overlay is turned off and the accept button is wired to
                // ReloadGame; when the spawner returns null, nothing more happens.
                var popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.CouldNotCreatePlayer);
                if (popup != null) {
                    popup.IsClosingOverlayEnabled = false;
                    popup.AcceptButton.onClick.Add (new EventDelegate (SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame));
                }
            }
        }

        void OnPlayerCreated(UserCreationConfirmEvent e)
        {
            ClientCache.IsPlayerCreated = true;
            ClientCache.IsPlayerFirstSession = true;
            PersistentData.SaveData(PLAYER_CREATION_DATE_KEY, DateTimeToStringConverter.GetString(ServerTime.UtcNow));

            SingletonMonoBehaviourSimple<GameServiceController>.Instance.ConnectGameService();

            // The event callback runs last, after the cache flags, the saved date and the game
            // service connection are in place.
            e.CallBack(true);
        }
    }
}
