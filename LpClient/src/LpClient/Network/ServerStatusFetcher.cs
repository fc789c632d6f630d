/*
 * Asks a status endpoint for the game server's address and connects to it. Instead of connecting,
 * it shows a blocking popup when the client must update, the server is under maintenance, or the
 * endpoint cannot be reached. The coroutine fetches and parses the reply and sets up persistent
 * storage, the cache environment and the push channel for the reported environment. It then hands
 * the code and message to a dispatcher that connects or opens a popup. The maintenance popup's
 * button restarts the whole fetch, but only once FETCH_INTERVAL has passed since the last handled
 * reply.
 */
using Common.Enum;
using Common.Localization;
using Common.NetworkCodes;
using LpClient.GameSystems;
using LpClient.Localization;
using LpClient.Network.PhotonEngine;
using LpClient.PusherChannelWrapper;
using LpClient.UIRevamped;
using LpClient.Utility;
using LpClient.Utility.Generic;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using TableStorageAccess;
using UnityEngine;
using Timer = System.Timers.Timer;

namespace LpClient.Network
{
    public class ServerStatusFetcher
    {
        /// <summary>
        /// Minimum gap between the last handled reply and a fetch restarted from the maintenance
        /// popup.
        /// </summary>
        public static TimeSpan FETCH_INTERVAL = TimeSpan.FromSeconds(30);
        private readonly NetworkComponent _networkComponent;
        private readonly PusherClient.IReconnector _reconnector;
        /// <summary>
        /// MinValue until the first parsed reply is dispatched.
        /// </summary>
        private DateTime _lastFetch = DateTime.MinValue;

        public ServerStatusFetcher(NetworkComponent networkComponent, PusherClient.IReconnector reconnector)
        {
            _networkComponent = networkComponent;
            _reconnector = reconnector;
        }

        public void StartGetServerAddressAndConnect()
        {
            _networkComponent.StartCoroutine(GetServerAddressAndConnect());
        }

        public IEnumerator GetServerAddressAndConnect()
        {
            int retry = 0;
            WWW www;
            while (true)
            {
                // Each attempt builds a new request that carries the client version as a query
                // parameter.
                www = new WWW(
                    this._networkComponent.ServerAddressProvider + "?clientVersion="
                    + ClientVersion.CLIENT_VERSION);
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    break;
                }
                else if (retry < 3)
                {
                    // Up to three retries one second apart, so four attempts in all. After the
                    // fourth failure a time-out popup whose button reloads the game is shown, and
                    // the coroutine ends without connecting.
                    retry++;
                    yield return new WaitForSeconds(1.0f);
                }
                else
                {                                 
                    GenericPopupOneButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.TimeOut);
                    // Closing by the overlay is turned off, so the popup stays until its button is
                    // used.
                    popup.IsClosingOverlayEnabled = false;
                    popup.AcceptButton.onClick.Add(new EventDelegate(SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame));
                    yield break;
                }
            }

            object response = Json.Deserialize(www.text);
            // A reply that is not a JSON object is dropped and nothing further happens. A missing
            // Code, Message or Environment key throws from the indexer.
            if (response is Dictionary<string, object>)
            {
                Dictionary<string, object> responseDict = (Dictionary<string, object>)response;

                string code = (string)responseDict["Code"];
                string payload = (string)responseDict["Message"];
                string environmentType = (string)responseDict["Environment"];

                StatusServerResponseCode responseCode = StatusServerResponseCode.Success;
                StorageEnvironmentType tableStorageEnv = StorageEnvironmentType.PRODUCTION;

                // An unknown name leaves the default in place. An unrecognised code is therefore
                // treated as Success, and an unrecognised environment as PRODUCTION.
                try
                {
                    responseCode = (StatusServerResponseCode)Enum.Parse(typeof(StatusServerResponseCode), code);
                }
                catch (Exception)
                {
                }

                try
                {
                    tableStorageEnv = (StorageEnvironmentType)Enum.Parse(typeof(StorageEnvironmentType), environmentType);
                }
                catch (Exception)
                {
                }

                // With a custom address configured, storage is forced to production whatever
                // environment was reported.
                if (this._networkComponent.UseCustomAddress)
                {
                    tableStorageEnv = StorageEnvironmentType.PRODUCTION;
                }
                // Storage is initialised before dispatching, so it is set up before any connection
                // attempt starts.
                PersistentData.Initialize(tableStorageEnv);

                HandleGetServerAddress(responseCode, payload);
                GameEvents.ClientCache.Environment = tableStorageEnv;
                PusherWrapper.Instance.Initialize(new ClientAuthenticator(), new TriggerServer(), _reconnector, tableStorageEnv);
            }
        }

        private void HandleGetServerAddress(StatusServerResponseCode code, string payload)
        {
            // Stamped before dispatch, so every handled reply restarts the interval. Reply codes
            // other than the three handled below neither connect nor show a popup.
            _lastFetch = DateTime.Now;
            // The custom address takes precedence over every reply code, including maintenance and
            // update-needed.
            if (this._networkComponent.UseCustomAddress)
            {
                PhotonEngine.PhotonEngine.Instance.SetAddress(this._networkComponent.CustomServerAddress, "Lastplanets-server");
                PhotonEngine.PhotonEngine.Instance.Connect();

            }
            else if (code == StatusServerResponseCode.Success)
            {
                Connect(payload);
            }
            else if (code == StatusServerResponseCode.ClientUpdateNeeded)
            {
                HandleClientUpdateNeeded();
            }
            else if (code == StatusServerResponseCode.ServerUnderMaintenance)
            {
                HandleServerUnderMaintenance(payload);
            }
        }

        private static void Connect(string payload)
        {
            string serverAddress = payload;
            // A Success reply with an empty message leaves the client unconnected.
            if (!string.IsNullOrEmpty(serverAddress))
            {
                string port = "Lastplanets-server";
                PhotonEngine.PhotonEngine.Instance.SetAddress(serverAddress, port);
                PhotonEngine.PhotonEngine.Instance.Connect();
            }
        }

        private static void HandleClientUpdateNeeded()
        {
            GenericPopupOneButton popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.NewVersionInAppStore);
            popup.IsClosingOverlayEnabled = false;
            // The accept button opens the store listing. The popup is not hidden here.
            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
                {
                    Application.OpenURL("https://itunes.apple.com/us/app/last-planets/id000000000?ls=1&mt=8");
                }));
        }

        private void HandleServerUnderMaintenance(string payload)
        {
            GenericPopupOneButton popup;
            DateTime maintenanceEndTime = DateTime.MinValue;

            // An unparsable payload leaves MinValue, which, like an end time already past, selects
            // the popup without a countdown. For an end time 90 minutes ahead, the 90-minute span
            // is formatted by TimeFormatter and substituted for the TimeSpan placeholder.
            DateTime.TryParse(payload, out maintenanceEndTime);
            if (maintenanceEndTime != DateTime.MinValue && maintenanceEndTime > DateTime.UtcNow)
            {
                PopupContentLocalizationData localizedPopupText = LocalizationManager.Instance.GetPopupLocalizationData(PopupType.Maintenance);
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("TimeSpan", TimeFormatter.ConvertTimeSpan(maintenanceEndTime - DateTime.UtcNow));
                string content = StringLogic.ProcessConstantString(localizedPopupText.Content, parameters);
                popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(localizedPopupText.Title, content, localizedPopupText.Button1Text);
            }
            else
            {
                popup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.MaintenanceUndefinedTime);
            }

            popup.IsClosingOverlayEnabled = false;
            popup.AcceptButton.onClick.Add(new EventDelegate(() =>
                {
                    // Taps within FETCH_INTERVAL of the last reply are ignored and the popup stays
                    // open. A tap 20 seconds after the reply does nothing, while one at 31 seconds
                    // restarts the fetch and hides the popup.
                    if (DateTime.Now > _lastFetch + FETCH_INTERVAL)
                    {
                        StartGetServerAddressAndConnect();
                        popup.SetState(false);
                    }
                }));

        }
    }
}
