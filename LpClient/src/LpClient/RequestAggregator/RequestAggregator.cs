/*
 * Waits for a group of network responses and fires its callbacks once all have arrived. Requests
 * added with Add(request) are sent together by StartFetch, while Add(code) only waits for a
 * response. Each Completed call removes one matching entry. The callbacks fire only after
 * StartFetch has run and both lists are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Combat.Network.Requests;
using Common.NetworkCodes;
using LpClient.Network.PhotonEngine;

namespace LpClient.RequestAggregator
{
    public class RequestAggregator
    {
        private readonly List<NetworkRequestBase> _pendingRequests = new List<NetworkRequestBase>();
        private readonly List<MessageSubCode> _requestsWaitingResponse = new List<MessageSubCode>();
        private bool _started;
        /// <summary>
        /// Invoked before OnAllDone; the constructor argument replaces this empty default.
        /// </summary>
        public Action OnAllCompleted = () => { };

        public event Action OnAllDone = () => { };

        public RequestAggregator()
        {
        }

        public RequestAggregator(Action onAllCompletedCallBack)
        {
            OnAllCompleted = onAllCompletedCallBack;
        }


        public void Add(NetworkRequestBase request)
        {
            _pendingRequests.Add(request);
            _requestsWaitingResponse.Add(request.MessageSubCode);
        }

        public void Add(MessageSubCode code)
        {
            _requestsWaitingResponse.Add(code);
        }

        /// <summary>
        /// Removes the first pending request with this code and one occurrence of the code from the
        /// waiting list, so two requests sharing a code need two Completed calls. A code that was
        /// never added changes nothing but still triggers the completion check.
        /// </summary>
        public void Completed(MessageSubCode code)
        {
            NetworkRequestBase foundRequest = _pendingRequests.FirstOrDefault(@base => @base.MessageSubCode == code);
            if (foundRequest != null)
            {
                if (_pendingRequests.Contains(foundRequest))
                {
                    _pendingRequests.Remove(foundRequest);
                }
            }
            if (_requestsWaitingResponse.Contains(code))
            {
                _requestsWaitingResponse.Remove(code);
            }
            CheckIfDone();
        }

        public void StartFetch()
        {
            foreach (var request in _pendingRequests)
            {
                MessageHandler.Instance.SendOperation(request);
            }
            _started = true;
            // If nothing was added, this fires the callbacks at once.
            CheckIfDone();
        }

        void CheckIfDone()
        {
            if (_pendingRequests.Count == 0 && _requestsWaitingResponse.Count == 0 && _started)
            {
                OnAllCompleted();
                OnAllDone();
            }
        }
    }
}
