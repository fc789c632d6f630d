/*
 * Links the player account to Facebook and shows the link state on a settings button. Linking
 * first logs in to Facebook; once the Photon connection is up, the server is asked to connect the
 * account. A persisted in-progress flag lets CheckConnectingInProgress resume that request later.
 * The linked state lives in persistent data. A failed link opens a two-button popup whose accept
 * button sends the current Facebook token to link to this account.
 */
using Common.Enum;
using Common.NetworkCodes;
using Facebook.Unity;
using LpClient.GUI;
using LpClient.Localization;
using LpClient.Network;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;
using LpClient.Network.PhotonEngine;
using Assets.LpClient.GameSystems.Social;

namespace LpClient.GameSystems
{
    public class AccountSettingManager : MonoBehaviour
    {
        public static AccountSettingManager Instance;
        /// <summary>
        /// Persistent-data keys for the linked flag and for a link that was started but not
        /// finished.
        /// </summary>
        public static string ACCOUNT_FACEBOOK_CONNECTION_KEY = "facebookAccountConnected";
        public static string FACEBOOK_CONNECTING_IN_PROGRESS = "facebookAccountConnectingInProgress";
        public UIButton ConnectButton;
        public UILabel ConnectButtonLabel;
        public Transform LoadingOverlayContainer;

        private bool _connectedToFB;
        /// <summary>
        /// The popup is spawned on first use, and its accept handler is added only then, so
        /// LinkNewFb is attached once.
        /// </summary>
        private UIRevamped.GenericPopupTwoButton FbAccountOptionsContainer
        {
            get
            {
                if (_fbOptionPopup == null)
                {
                    _fbOptionPopup = SingletonMonoBehaviourSimple<UIRevamped.PopupSpawner>.Instance.SpawnTwoButtonPopup(PopupType.FacebookLink);
                    _fbOptionPopup.AcceptButton.onClick.Add(new EventDelegate(LinkNewFb));
                }

                return _fbOptionPopup;
            }
        }
        private UIRevamped.GenericPopupTwoButton _fbOptionPopup;

        /// <summary>
        /// The getter reads persistent storage and redraws the button on every read. The setter
        /// saves and redraws only when the value differs from the cached one.
        /// </summary>
        public bool ConnectedToFB
        {
            get
            {
                _connectedToFB = PersistentData.LoadData<bool>(ACCOUNT_FACEBOOK_CONNECTION_KEY);
                DisplayState(_connectedToFB);
                return _connectedToFB;
            }
            set
            {
                if (_connectedToFB != value)
                {
                    PersistentData.SaveData(ACCOUNT_FACEBOOK_CONNECTION_KEY, value);
                    _connectedToFB = value;
                    DisplayState(_connectedToFB);
                }
            }
        }

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            DisplayState(ConnectedToFB);
        }

        void DisplayState(bool connected)
        {
            if (connected)
            {
                ConnectButtonLabel.text = LocalizationManager.Instance.UITexts.SettingFacebookConnected;
                ConnectButton.SetState(UIButtonColor.State.Disabled, ConnectButton);
            }
            else
            {
                ConnectButtonLabel.text = LocalizationManager.Instance.UITexts.SettingFacebookDisconnected;
                ConnectButton.SetState(UIButtonColor.State.Normal, ConnectButton);
            }
            // The button is clickable only while the account is not linked.
            ConnectButton.SetIsEnabled(!connected);
        }

        void TryConnectFacebook()
        {
            // The handler is attached before login, so ConnectFacebook runs when Photon connects
            // later. If Photon is already connected after login, it is called directly, and each
            // result of the login or link request removes the handler again.
            PhotonEngine.Instance.OnConnectionEstablished += ConnectFacebook;
            LoadingOverlayContainer.SetState(true);
            PersistentData.SaveData(FACEBOOK_CONNECTING_IN_PROGRESS, true);
            FacebookService.TryLogInFacebook(result =>
            {
                // Success needs no error text, a logged-in session and no cancellation. Anything
                // else removes the handler, hides the overlay and clears the in-progress flag.
                if (string.IsNullOrEmpty(result.Error) && FB.IsLoggedIn && !result.Cancelled)
                {
                    if (PhotonEngine.Instance.IsConnected)
                    {
                        ConnectFacebook();
                    }
                }
                else
                {
                    PhotonEngine.Instance.OnConnectionEstablished -= ConnectFacebook;
                    LoadingOverlayContainer.SetState(false);
                    PersistentData.SaveData(FACEBOOK_CONNECTING_IN_PROGRESS, false);
                }
            });
        }

        void ConnectFacebook()
        {
            FacebookService.ConnectFacebook((resultCode, connectSuccess) =>
            {
                // Either the success flag or a zero result code counts as linked. Otherwise the
                // failure path runs and opens the popup.
                if (connectSuccess || resultCode == 0)
                {
                    ConnectedToFB = true;
                }
                else
                {
                    OnConnectionFailed();
                }
                PhotonEngine.Instance.OnConnectionEstablished -= ConnectFacebook;
                LoadingOverlayContainer.SetState(false);
            }, (e, s) =>
            {
                OnConnectionFailed();
            });

            // The in-progress flag is cleared as soon as the request is sent, not when its answer
            // arrives.
            PersistentData.SaveData(FACEBOOK_CONNECTING_IN_PROGRESS, false);
        }

        void OnConnectionFailed()
        {
            ConnectedToFB = false;
            FbAccountOptionsContainer.SetState(true);

            PhotonEngine.Instance.OnConnectionEstablished -= ConnectFacebook;
            LoadingOverlayContainer.SetState(false);
        }

        public void CheckFacebookConnectStatus()
        {
            if (!ConnectedToFB)
            {
                TryConnectFacebook();
            }
        }

        void LinkNewFb()
        {
            // The popup is hidden before the request goes out.
            FbAccountOptionsContainer.SetState(false);
            // Only a result code of zero marks the account linked.
            MessageHandler.Instance.SendOperation(new global::Combat.Network.Requests.Login.ConnectCurrentAccountFacebookRequest(Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, resultCode =>
            {
                if (resultCode == 0)
                {
                    ConnectedToFB = true;
                }
            }));
        }

        /// <summary>
        /// Resumes the link request when an earlier attempt left the flag set. It calls
        /// ConnectFacebook without checking the Photon connection.
        /// </summary>
        public void CheckConnectingInProgress()
        {
            var connectingInProgress = PersistentData.LoadData<bool>(FACEBOOK_CONNECTING_IN_PROGRESS);
            if (connectingInProgress)
            {
                ConnectFacebook();
            }
        }
    }
}
