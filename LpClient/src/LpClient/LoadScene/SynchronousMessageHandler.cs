/*
 * Shows a blocking loading overlay while a request or the first login is pending.
 * SendSynchronousOperation sends a request, records its subcode, shows the overlay and starts a
 * coroutine that polls each frame until a response with that subcode arrives, then hides the
 * overlay. WaitForConnection shows the same overlay and hooks the connection event so that a
 * device-ID login is sent on connection. A failed login disconnects and reconnects, and a
 * successful one unhooks the handler and hides the overlay. Both paths share one overlay instance.
 */
using System.Collections;
using Combat.Network.Requests;
using Common.NetworkCodes;
using ExitGames.Client.Photon;
using LpClient.GameSystems;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.LoadScene
{
    public class SynchronousMessageHandler : SingletonMonoBehaviourSimple<SynchronousMessageHandler>
	{
		public GameObject LoadingContainerPrefab;

		private SynchronousLoadingDisplayer _currentActiveLoadingContainer;
		/// <summary>
		/// Holds only the subcode of the latest synchronous request, and Load compares each
		/// incoming response against it.
		/// </summary>
		private MessageSubCode _currentRequestSubcode;
		/// <summary>
		/// Guards WaitForConnection so the connection handler is subscribed at most once until a
		/// login succeeds.
		/// </summary>
		private bool _waitingForConnection;

		private void SpawnLoadingContainer()
		{
			// This class only hides the displayer and never destroys it, so after the first spawn
			// later calls just re-enable the same one.
			DisableExistingLoadingContainer();

			if (_currentActiveLoadingContainer == null)
			{
				_currentActiveLoadingContainer = UiSpawner.Instance.Spawn<SynchronousLoadingDisplayer>(true);
			}

			_currentActiveLoadingContainer.SetState(true);
		}

		private void DisableExistingLoadingContainer()
		{
			if (_currentActiveLoadingContainer != null)
			{
				_currentActiveLoadingContainer.SetState(false);
			}
		}

		public void SendSynchronousOperation(NetworkRequestBase networkRequest)
		{
			MessageHandler.Instance.SendOperation(networkRequest);

			_currentRequestSubcode = networkRequest.MessageSubCode;
			SpawnLoadingContainer();
			// The coroutine runs on this MonoBehaviour, so it stops if this object is disabled or
			// destroyed before the response arrives.
			StartCoroutine(Load());
		}

		private IEnumerator Load()
		{
			var isDone = false;

			System.Action<OperationResponse, MessageSubCode> handleReceived = (operationResponse, messageSubCode) =>
			{
				// Responses with any other subcode are ignored, so unrelated traffic does not end
				// the wait.
				if (messageSubCode == _currentRequestSubcode)
				{
					isDone = true;
				}
			};
			MessageHandler.Instance.OnMessageReceived += handleReceived;

			// There is no timeout, so the overlay stays up until a matching response arrives.
			while (!isDone)
			{
				yield return null;
			}

			MessageHandler.Instance.OnMessageReceived -= handleReceived;
			DisableExistingLoadingContainer();
		}

		public void WaitForConnection()
		{
			if (_waitingForConnection)
			{
				return;
			}

			SpawnLoadingContainer();
			PhotonEngine.Instance.OnConnectionEstablished += SendInitializationOperations;
			_waitingForConnection = true;
		}

		private void SendInitializationOperations()
		{
			MessageHandler.Instance.SendOperation(new LoginWithDeviceIdRequest(Device.UID, (e, playerId) =>
			{
				// A nonzero code counts as failure. The handler stays subscribed, so any later
				// OnConnectionEstablished sends the login again.
				if (e != 0)
				{
					// Retry login.
					PhotonEngine.Instance.Disconnect();
					PhotonEngine.Instance.ReconnectWithDelay();
				}
				else
				{
					PhotonEngine.Instance.OnConnectionEstablished -= SendInitializationOperations;
					DisableExistingLoadingContainer();
					_waitingForConnection = false;
				}
			}));
		}
	}
}
