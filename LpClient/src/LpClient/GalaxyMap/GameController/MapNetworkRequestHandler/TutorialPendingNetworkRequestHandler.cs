/*
 * Serves map network requests locally for the tutorial. Only GetAreas is answered, through
 * TutorialGetAreasHandler, and every request is marked received as soon as that dispatch returns.
 * SendRequiredDataRequest records a request and removes it again in the same call, so
 * IsDataFetchingCompleted reads true after each call.
 */
using System.Collections.Generic;
using Combat.Network.Requests;
using Common.NetworkCodes;
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;

namespace LpClient.GalaxyMap.GameController.MapNetworkRequestHandler
{
    public class TutorialPendingNetworkRequestHandler : IPendingNetworkRequestHandler
    {

        /// <summary>
        /// A list, not a set: Remove drops one matching entry, so each Add must be paired with one
        /// Remove.
        /// </summary>
        private readonly List<MessageSubCode> _pendingNetworkRequests;
        private readonly TutorialGetAreasHandler _tutorialGetAreasHandler;

        public TutorialPendingNetworkRequestHandler()
        {
            _pendingNetworkRequests = new List<MessageSubCode>();
            _tutorialGetAreasHandler = new TutorialGetAreasHandler();
        }

        public void SendDataRequest(NetworkRequestBase dataRequest)
        {
            switch (dataRequest.MessageSubCode)
            {
                case MessageSubCode.GetAreas:
                    _tutorialGetAreasHandler.HandleGetAreas(dataRequest);
                    break;
                default:
                    break;
            }

            SignalDataReceived(dataRequest.MessageSubCode);
        }

        public void SendRequiredDataRequest(NetworkRequestBase dataRequest)
        {
			_pendingNetworkRequests.Add(dataRequest.MessageSubCode);
            SendDataRequest(dataRequest);
        }

        public void SignalDataReceived(MessageSubCode messageSubCode)
        {
			_pendingNetworkRequests.Remove(messageSubCode);
        }

        public bool IsDataFetchingCompleted { get { return _pendingNetworkRequests.Count == 0; } }
    }
}
