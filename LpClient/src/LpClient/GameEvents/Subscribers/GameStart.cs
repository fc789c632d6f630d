/*
 * Drives the game scene from launch to loading: wait for the connection, log in by device id, fire
 * the game start event, then initialize and load the merged scene. Start runs the preliminary init
 * and polls each frame until Photon reports connected. A device with no stored UID first asks the
 * server to create a login with its country code, stores the returned id and then logs in. The
 * GameStartEvent carries a flag and HandleGameStartComplete as its callback. The loading bar is
 * pushed toward 0.2 at login and toward 0.6 once the start succeeds.
 */
using System.Collections;
using Assets.LpClient.GameSystems.Social;
using CommonData.EntityCommons;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameSystems;
using LpClient.GameSystems.Social;
using LpClient.Metrics;
using LpClient.Network.PhotonEngine;
using LpClient.UIRevamped;
using LpClient.UIRevamped._Generic;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameEvents.Subscribers
{
	public class GameStart : SceneStart
	{
		public static GameStart Instance;

		public Transform LoadingContainer;
		public AbstractBar LoadingBar;
		/// <summary>
		/// Awake resets this to false, so the skip-tutorial popup is offered only if something sets
		/// it true after Awake.
		/// </summary>
		public bool AllowTutorialSkipping = true;

		private void Awake()
		{
			// Instance points at the last GameStart to run Awake.
			Instance = this;
			AllowTutorialSkipping = false;
		}

		private IEnumerator Start()
		{
			// Init preliminary
			SingletonMonoBehaviourSimple<GameInitializer>.Instance.InitPreliminary();

			// Connection initialization
			while (!PhotonEngine.Instance.IsConnected)
			{
				yield return null;
			}

			HandleOnConnectionEstablished();
		}

		private void HandleOnConnectionEstablished()
		{
			bool isDeviceExist = !string.IsNullOrEmpty(Device.UID);
			if (!isDeviceExist)
			{
				CreateDeviceIdLogin();
			}
			else
			{
				LoginWithDeviceId();
			}
		}

		private void LoginWithDeviceId()
		{
			// Update loading progress
			UpdateLoadingBarProgressively(0.2f);

			MessageHandler.Instance.SendOperation(new LoginWithDeviceIdRequest(Device.UID, (loginResult, playerIdString) =>
			{
				// On a failed login an error popup offers to reload the game.
				if (loginResult == (short) RequestResult.Success)
				{
					// Facebook logic
					FacebookService fbService = new FacebookService();
					fbService.ProcessFacebook();


					MetricsWrapper.Initialize(new System.Guid(playerIdString));

					// Initialize GameCenter
					SingletonMonoBehaviourSimple<GameServiceController>.Instance.ConnectGameService();

					// Existing players start normally. New players get a choice of fast or normal
					// start only when tutorial skipping is allowed, and the popup's overlay cannot
					// close it.
					if (ClientCache.IsPlayerCreated)
					{
						StartGameNormally();
					}
					else
					{
						if (AllowTutorialSkipping)
						{
							GenericPopupTwoButton twoButtonPopup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnTwoButtonPopup(Common.Enum.PopupType.SkipTutorial);
							twoButtonPopup.IsClosingOverlayEnabled = false;
							twoButtonPopup.AcceptButton.onClick.Add(new EventDelegate(StartGameFast));
							twoButtonPopup.CancelButton.onClick.Add(new EventDelegate(StartGameNormally));
						}
						else
						{
							StartGameNormally();
						}
					}
				}
				else
				{
					GenericPopupOneButton oneButtonPopup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(Common.Enum.PopupType.UnableToConnectServer);
					oneButtonPopup.AcceptButton.onClick.Add(new EventDelegate(GameInitializer.Instance.ReloadGame));
				}
			}));
		}

		private void CreateDeviceIdLogin()
		{
			Device.GetCountryCode((status, countryCode) =>
			{
				// A failed country lookup still goes on to create the login, using an empty
				// country code.
				if (!status) countryCode = string.Empty;

				Device.CountryCode = countryCode;

				MessageHandler.Instance.SendOperation(new CreatePlayerLoginRequest(Device.CountryCode, (createLoginResult, providedId) =>
				{
					// Only on success is the returned id stored as Device.UID and the device login
					// run.
					if (createLoginResult == (short) RequestResult.Success)
					{
						Device.UID = providedId;
						LoginWithDeviceId();
					}
				}));
			});
		}

		private void StartGameFast()
		{
			Events.Fire(new GameStartEvent(true, HandleGameStartComplete));
		}

		private void StartGameNormally()
		{
			Events.Fire(new GameStartEvent(false, HandleGameStartComplete));
		}
		
		private void HandleGameStartComplete(bool success)
		{
			// On success the game is initialized, and its completion callback loads the merged
			// scene. That load reports progress through both bar update methods. A failed start
			// shows a popup whose button reloads the game.
			if (success)
			{
				// Update loading progress
				UpdateLoadingBarProgressively(0.6f);

				SingletonMonoBehaviourSimple<GameInitializer>.Instance.InitGame(() => SingletonMonoBehaviourSimple<GameInitializer>.Instance.LoadMergedScene(UpdateLoadingBar, UpdateLoadingBarProgressively));
			}
			else
			{
				GenericPopupOneButton oneButtonPopup = SingletonMonoBehaviourSimple<PopupSpawner>.Instance.SpawnOneButtonPopup(Common.Enum.PopupType.UnableToConnectServer);
				oneButtonPopup.AcceptButton.onClick.Add(new EventDelegate(GameInitializer.Instance.ReloadGame));
			}
		}


		public void UpdateLoadingBarProgressively(float endingPoint)
		{
			StartCoroutine(UpdateLoadingBarProgressivelyCoroutine(endingPoint));
		}

		/// <summary>
		/// Adds 0.005 per frame until the fill reaches endingPoint, so going from 0 to 0.2 takes
		/// about 40 frames. A call with a target already passed ends at once.
		/// </summary>
		private IEnumerator UpdateLoadingBarProgressivelyCoroutine(float endingPoint)
		{
			while (LoadingBar.FillRate < endingPoint)
			{
				LoadingBar.FillRate += 0.005f;

				yield return null;
			}
		}

		/// <summary>
		/// Sets the fill directly from the scene load's progress, skipping the update when no bar
		/// is assigned.
		/// </summary>
		private void UpdateLoadingBar(float progress)
		{
			if (LoadingBar != null)
			{
				LoadingBar.FillRate = progress;
			}
		}

		public override void StartSceneLoading(System.Action callBackLoadingFinished)
		{

		}
	}
}
