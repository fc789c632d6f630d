/*
 * Reacts to the Photon connection dropping and coming back. Start polls each frame until the
 * PhotonEngine singleton exists, then hooks both handlers; OnDestroy unhooks them if the engine is
 * still alive. A server disconnect either reloads the game or shows a retry popup. A
 * re-established connection destroys that popup.
 */
using System.Collections;
using LpClient.GameSystems;
using LpClient.Localization;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
	public class DisconnectionSubscriber : MonoBehaviour
	{
		private IEnumerator Start()
		{
			// Wait for singletons to be initialized
			while (PhotonEngine.Instance == null)
			{
				yield return null;
			}

			PhotonEngine.Instance.OnDisconnectByServer += HandleOnDisconnection;
			PhotonEngine.Instance.OnConnectionEstablished += HandleOnConnectionEstablished;
		}

		private void OnDestroy()
		{
			if (PhotonEngine.Instance != null)
			{
				PhotonEngine.Instance.OnDisconnectByServer -= HandleOnDisconnection;
				PhotonEngine.Instance.OnConnectionEstablished -= HandleOnConnectionEstablished;
			}
		}

		private void HandleOnConnectionEstablished()
		{
			SingletonMonoBehaviourSimple<PopupSpawner>.Instance.DestroyCurrentActiveConnectionRetryPopup();
		}

		public void HandleOnDisconnection()
		{
			// Reloading is chosen when requests are still queued. Otherwise the player gets the
			// localized Disconnected popup, filled with its title, content and button text.
			if (MessageHandler.Instance.HasRequestsQueued)
			{
				// There are pending requests, simply reload the game
				SingletonMonoBehaviourSimple<GameInitializer>.Instance.ReloadGame();
			}
			else
			{
				Common.Localization.PopupContentLocalizationData popupLocalizationData = LocalizationManager.Instance.GetPopupLocalizationData(Common.Enum.PopupType.Disconnected);
				SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnConnectionRetryPopup(popupLocalizationData.Title, popupLocalizationData.Content, popupLocalizationData.Button1Text);
			}
		}
	}
}
