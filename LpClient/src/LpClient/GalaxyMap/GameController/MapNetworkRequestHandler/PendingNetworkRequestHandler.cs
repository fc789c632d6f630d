/*
 * Tracks required data requests by their message sub-code until their replies are signalled.
 * SendRequiredDataRequest records the sub-code before sending, and SignalDataReceived removes it
 * again. IsDataFetchingCompleted is true when nothing remains. SendDataRequest sends without
 * tracking.
 */
using System.Collections.Generic;
using Common.NetworkCodes;
using Combat.Network.Requests;
using LpClient.Network.PhotonEngine;
using Zenject;

namespace LpClient.GalaxyMap.GameController.MapNetworkRequestHandler
{
    public class PendingNetworkRequestHandler : IPendingNetworkRequestHandler
    {        
        private readonly List<MessageSubCode> _pendingNetworkRequests;
        /// <summary>
        /// Returns true if no (pending) network requests for important data are left, false otherwise
        /// </summary>
        public bool IsDataFetchingCompleted { get { return _pendingNetworkRequests.Count == 0; } }


        [Inject]
        public PendingNetworkRequestHandler()
        {
            _pendingNetworkRequests = new List<MessageSubCode>(); 
        }

        public void SendDataRequest(NetworkRequestBase dataRequest)
        {
            MessageHandler.Instance.SendOperation(dataRequest);
        }

        public void SendRequiredDataRequest(NetworkRequestBase dataRequest)
        {
            // The sub-code is recorded before sending, so the entry already exists when
            // SignalDataReceived comes to remove it.
            _pendingNetworkRequests.Add(dataRequest.MessageSubCode);

            SendDataRequest(dataRequest);
        }

        public void SignalDataReceived(MessageSubCode messageSubCode)
        {
            // List.Remove drops only the first match: two pending requests with the same sub-code
            // need two signals, and a signal with no entry changes nothing.
            _pendingNetworkRequests.Remove(messageSubCode);
        }
    }
}
