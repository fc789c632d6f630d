/*
 * Answers GameStartEvent by loading the game configuration and then either creating the player or
 * reporting success. LoadConfig requests the config version for the selected language. It hands
 * the returned config url to the ConfigurationLoader on this GameObject, or loads a custom config,
 * and starts downloading the language file. After a successful load the config is cached and the
 * text filters are initialized before any player creation. A failed load is retried.
 */
using System.Collections;
using Common.Enum;
using Common.TextFilters;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameSystems;
using LpClient.Localization;
using LpClient.Mvc;
using LpClient.Network;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped;
using LpClient.Utility.Generic;
using UnityEngine;
using Common.Constants;
using Conf = Common.Constants.Conf;

namespace LpClient.GameEvents.Subscribers
{
	public class GameStartSubscriber : MonoBehaviour
	{
		/// <summary>
		/// Shared across every start event on this component and only ever incremented.
		/// </summary>
		private int _retry;
		public UserCreateView UserCreatePopup;

		private void Start()
		{
			Events.AddListener<GameStartEvent>(HandleGameStartEvent);
		}

		private void HandleGameStartEvent(GameStartEvent e)
		{
			LoadConfig(e, configLoadSuccess =>
			{
				// Config loaded
				if (configLoadSuccess)
				{
					ClientCache.GameConfig = Conf.Instance;
					FilterFactory.Instance.Initialize(Common.Constants.Conf.Instance.StringFilterConstant);

					if (e.CreatePlayer)
					{
						// The controller receives the event callback, so player creation reports
						// the final result to the event's sender.
						UserCreateModel userCreateModel = new UserCreateModel(Conf.Instance, LocalizationManager.Instance, FilterFactory.Instance.CreatePlayerNameFilter());
						UserCreateController userCreateController = new UserCreateController(userCreateModel, UserCreatePopup, e.CallBack);
					}
					else
					{
						e.CallBack.Invoke(true);
					}
				}
				else
				{
					StartCoroutine(RetryWithDelay(e));
				}
			});
		}
		
		private void LoadConfig(GameStartEvent e, ConfigurationLoader.ConfigurationLoaderEvent onConfigLoaded)
		{
			MessageHandler.Instance.SendOperation(new GetConfigVersionRequest(LocalizationManager.GetSelectedLanguage(), (configResult, getConfigResponse) =>
			{
				ConfigurationLoader configurationLoader = GetComponent<ConfigurationLoader>();

				// Load configuration if any client version exists
				configurationLoader.OnConfigLoaded += onConfigLoaded;

				if (!configurationLoader.UseCustomConfig)
				{
					configurationLoader.StartLoad(getConfigResponse.ConfigUrl);
				}
				else
				{
					configurationLoader.LoadCustomConfig();
				}

				LocalizationManager.DownloadLanguage(LocalizationManager.GetSelectedLanguage(), getConfigResponse.LocalizationUrl);
			}));
		}

		private IEnumerator RetryWithDelay(GameStartEvent e)
		{
			// Allows up to three retries one second apart. Failures one to three each increment
			// _retry and rerun the handler. The fourth failure finds _retry at 3 and shows a
			// TimeOut popup whose button reloads the game.
			if (_retry < 3)
			{
				_retry++;
				yield return new WaitForSeconds(1f);
				HandleGameStartEvent(e);
			}
			else
			{
				GenericPopupOneButton oneButtonPopup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(PopupType.TimeOut);
				oneButtonPopup.IsClosingOverlayEnabled = false;
				oneButtonPopup.AcceptButton.onClick.Add(new EventDelegate(GameInitializer.Instance.ReloadGame));
			}
		}
	}
}
