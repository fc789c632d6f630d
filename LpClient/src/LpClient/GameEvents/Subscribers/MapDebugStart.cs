/*
 * Start path for the map debug scene. Start polls until the PhotonEngine singleton exists, then
 * hooks the connection handler, which OnDisable unhooks. On connection, an existing player logs in
 * by device id and fires GameStartEvent without player creation. A successful start initializes
 * map debug and hides the loading container.
 */
using System.Collections;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameSystems;
using LpClient.Network.PhotonEngine;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
	public class MapDebugStart : SceneStart
	{
		public static MapDebugStart Instance;

		public Transform LoadingContainer;

		private void Awake()
		{
			Instance = this;
		}

		private IEnumerator Start()
		{
			// Wait for singletons to be initialized
			while (PhotonEngine.Instance == null)
			{
				yield return null;
			}

			PhotonEngine.Instance.OnConnectionEstablished += HandleOnConnectionEstablished;
		}

		private void OnDisable()
		{
			PhotonEngine.Instance.OnConnectionEstablished -= HandleOnConnectionEstablished;
		}

		private void HandleOnConnectionEstablished()
		{
			if (ClientCache.IsPlayerCreated)
			{
				MessageHandler.Instance.SendOperation(new LoginWithDeviceIdRequest(Device.UID, (loginResult, playerId) => { Events.Fire(new GameStartEvent(false, HandleGameStartComplete)); }));
			}
			else
			{
				// Without a created player the handler is called with false, so nothing is
				// initialized.
				HandleGameStartComplete(false);
			}
		}
		
		private void HandleGameStartComplete(bool success)
		{
			if (success)
			{
				SingletonMonoBehaviourSimple<GameInitializer>.Instance.InitMapDebug();
				LoadingContainer.gameObject.SetActive(false);
			}
			else
			{
			}
		}
		
		public override void StartSceneLoading(System.Action callBackLoadingFinished)
		{
			
		}
	}
}
