/*
 * Keeps the Tenjin SDK instance behind a scene singleton and routes event and purchase reporting
 * through it. The instance is fetched in Awake, connected in Start and reconnected whenever the
 * application returns from pause. Every method here therefore assumes Awake has already run.
 */
using LpClient.GameEvents;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Metrics
{
    public class TenjinWrapper : SingletonMonoBehaviourSimple<TenjinWrapper>
    {
        private const string ApiKey = "YOUR_TENJIN_API_KEY";

        private BaseTenjin _tenjinInstance;

        protected override void Awake()
        {
            base.Awake();
            _tenjinInstance = Tenjin.getInstance(ApiKey);
        }

        private void Start()
        {
            // Connect to Tenjin to start session. You can track the success of the connection using
            // a delegate.
            _tenjinInstance.Connect();
            Application.RequestAdvertisingIdentifierAsync((string id, bool trackingEnabled, string msg) =>
            {

            });
        }

        private void OnApplicationPause(bool isPaused)
        {
            // Only the resume edge, when isPaused is false, reconnects; pausing does nothing.
            if (!isPaused)
            {
                // Reconnect and start a new session after put to foreground
                _tenjinInstance.Connect();
            }
        }

        /// <summary>
        /// Forwards the purchase details unchanged, in the same order, to the SDK's Transaction
        /// call.
        /// </summary>
        public void RegisterPurchase(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
        {
            _tenjinInstance.Transaction(productId, currencyCode, quantity, unitPrice, transactionId, receipt,
                signature);
        }

        /// <summary>
        /// The value arrives as a string; MetricsWrapper formats it with the invariant culture
        /// before calling.
        /// </summary>
        public void SendEvent(string eventName, string eventValue)
        {
            _tenjinInstance.SendEvent(eventName, eventValue);
        }

        public void SendEvent(string eventName)
        {
            _tenjinInstance.SendEvent(eventName);
        }
    }
}
