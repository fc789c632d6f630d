/*
 * Switches the client between game states, each backed by a controller found on a scene object. A
 * switch runs as a coroutine. The target's persistent logic decides whether it goes through the
 * loading screen; then the old state is deactivated, the current state is updated and the new one
 * is activated. Pre-switch, post-switch and finished-loading events fire around those steps. It
 * also counts how often each state is entered once a player exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState.BuildState;
using LpClient.GameState.GalaxyMapState;
using LpClient.GameState.LoadingTransition;
using LpClient.GameState.NoneState;
using LpClient.GameState.ViewState;
using LpClient.Utility;
using LpClient.Utility.UnityDataClasses;
using UnityEngine;

namespace LpClient.GameState
{
	public class GameStateManager : MonoBehaviour 
	{
		private static GameStateManager _instance;
		/// <summary>
		/// If no instance has registered itself in Awake, reading this spawns a new GameObject
		/// carrying this component.
		/// </summary>
		public static GameStateManager Instance
		{
		    get
		    {
		        if (_instance == null)
		        {
		            _instance = new GameObject("GameStateManagerSpawn").AddComponent<GameStateManager>();
		        }
		        return _instance;
		    }
		    private set
		    {
		        _instance = value;
		    }
		}

		
		/// <summary>
		/// Scene objects whose IGameStateController components back the Build, View, GalaxyMap and
		/// Attack states.
		/// </summary>
		public Transform BuildStateController, ViewStateController, GalaxyMapStateController, AttackStateController;
	
		public LoadingManager LoadingManager;
		public Transform LoadingUIBlocker;
	
	    private GameState _currentState = GameState.None;

		/// <summary>
		/// Per-state entry counts, raised only while a player exists. Every enum value starts at
		/// zero, so lookups by any GameState find a key.
		/// </summary>
		private Dictionary<GameState, int> _stateEnteredCountPostTutorial;
		
		private void Awake()
		{
		    Instance = this;

			InitGameStateEnteredCountTracker();
		}

		private Dictionary<GameState, IGameStateController> __states;
		/// <summary>
		/// Built on first use rather than in Awake. None gets a plain controller; the other four
		/// are fetched from the assigned Transforms.
		/// </summary>
		private Dictionary<GameState, IGameStateController> _states
		{
			get
			{
				if(__states == null)
				{
					__states = new Dictionary<GameState, IGameStateController>
				    {
				        {GameState.None, new NoneStateController()},
				        {GameState.Build, BuildStateController.GetComponent<IGameStateController>()},
				        {GameState.View, ViewStateController.GetComponent<IGameStateController>()},
				        {GameState.GalaxyMap, GalaxyMapStateController.GetComponent<IGameStateController>()},
						{GameState.Attack, AttackStateController.GetComponent<IGameStateController>()},
				    };
				}

				return __states;
			}
		}

		void InitGameStateEnteredCountTracker()
		{
			_stateEnteredCountPostTutorial = new Dictionary<GameState, int>();
			foreach (GameState state in Enum.GetValues(typeof (GameState)))
			{
				_stateEnteredCountPostTutorial.Add(state, 0);
			}
		}

		void IncrementEnteredCount(GameState state)
		{
			if (ClientCache.IsPlayerCreated)
			{
				_stateEnteredCountPostTutorial[state]++;
			}
		}

		public int GetEnteredCountDuringSession(GameState state)
		{
			return _stateEnteredCountPostTutorial[state];
		}
        
		public GameObject GetUiContainerForGameState(GameState gameState)
		{
			// Valid only for states whose controller derives from BaseGameStateController, which
			// NoneStateController does not.
			var gameStateController = (BaseGameStateController)_states[gameState];
			return gameStateController.UiContainer;
		}

	    public void SwitchState(GameState state, bool forceLoading = false)
	    {
            StartCoroutine(SwitchStateCoroutine(state, forceLoading));
	    }

        private IEnumerator SwitchStateCoroutine(GameState nextState, bool forceLoading)
        {
            var beforeState = _currentState;
            var nextStateController = _states[nextState];
            // The entry is counted before the reload check, whether or not loading is used.
            IncrementEnteredCount(nextState);

            // NeedReload runs before forceLoading is checked, so its stored selection is updated
            // even on a forced reload.
            if (nextStateController.PersistentLogic.NeedReload() || forceLoading)
            {   
                yield return SwitchStateWithLoading(nextState, beforeState, nextStateController);
            }
            else
            {
                yield return SwitchStateWithoutLoading(nextState, beforeState, nextStateController);
            }
        }

        private IEnumerator SwitchStateWithLoading(GameState nextState, GameState beforeState,
            IGameStateController nextStateController)
        {
            Events.Fire(new GameStatePreSwitchEvent(beforeState, nextState, beforeState));

            // Leaving None shows no loading screen. Otherwise the switch waits frame by frame
            // until the animation reaches its middle state, so the old state is covered before it
            // is deactivated.
            if (beforeState != GameState.None)
            {
                ToggleLoading(true);
                while (!LoadingManager.IsShowingMiddleLoading())
                {
                    yield return null;
                }
            }
			
			//start deactivate state
			_states[beforeState].Deactivate(nextState);

			//wait a frame
			yield return null;


			//update variables
			_currentState = nextState;

			// Post-switch fires before activation starts. Finished-loading fires only when the
			// controller invokes the callback it is given.
			Events.Fire(new GameStatePostSwitchEvent(beforeState, nextState, nextState));

			nextStateController.ActivateWithLoading(() =>
			{
			    Events.Fire(new GameStatePostSwitchFinishedLoadingEvent(beforeState, nextState, nextState));
			});
        }

        private IEnumerator SwitchStateWithoutLoading(GameState nextState, GameState beforeState,
            IGameStateController controller)
        {
            Events.Fire(new GameStatePreSwitchEvent(beforeState, nextState, beforeState));

            _states[beforeState].Deactivate(nextState);

            //update variables
            _currentState = nextState;

            controller.ActivateWithoutLoading();

            // This also ends any loading screen still showing, including the begin-loading
            // container, through LoadingManager.StopShowing.
            ToggleLoading(false);

            // Unlike the loading path, both post-switch events fire in the same frame as
            // activation.
            Events.Fire(new GameStatePostSwitchEvent(beforeState, nextState, nextState));
            Events.Fire(new GameStatePostSwitchFinishedLoadingEvent(beforeState, nextState, nextState));
            yield break;
        }

		public void DeactivateCurrentState(GameState nextState)
		{
			var currentState = CurrentState();
			_states[currentState].Deactivate(nextState);
		}

		public void ReloadState(GameState state)
		{
		    SwitchState(state, true);
		}

        /// <summary>
        /// Maps four scene names to their states; any other name does nothing.
        /// </summary>
        public void SwitchScene(UnityScene scene)
        {
            switch (scene.sceneName)
            {
                case "SpaceBodyBuild":
                    Instance.SwitchState(GameState.Build);
                    break;

                case "GalaxyMap":
                    Instance.SwitchState(GameState.GalaxyMap);
                    break;

                case "SpaceBodyView":
                    Instance.SwitchState(GameState.View);
                    break;

                case "StandAlone_Attack":
                    Instance.SwitchState(GameState.Attack);
                    break;
            }
        }

        /// <summary>
        /// The delayed helpers wait with WaitForSeconds, in scaled time, then switch normally or
        /// force a reload.
        /// </summary>
        public void SwitchStateDelayed(GameState state, float delay)
        {
            StartCoroutine(SwitchStateDelay(state, delay));
        }

        private IEnumerator SwitchStateDelay(GameState state, float delay)
        {
            yield return new WaitForSeconds(delay);
            SwitchState(state);
        }

		public void ReloadStateDelayed(GameState state, float delay)
		{
			StartCoroutine(ReloadStateDelay(state, delay));
		}

		private IEnumerator ReloadStateDelay(GameState state, float delay)
		{
			yield return new WaitForSeconds(delay);
			ReloadState(state);
		}

		public GameState CurrentState()
		{
			return _currentState;
		}

		/// <summary>
		/// Sets the state without deactivating or activating any controller.
		/// </summary>
		public void InitializeCurrentState(GameState state)
		{
			_currentState = state;
		}

		public void ToggleLoading(bool state)
		{
			// Does nothing unless both LoadingManager and LoadingUIBlocker are assigned. On
			// hiding, the blocker stays on until the stop animation has finished.
			if(LoadingManager != null && LoadingUIBlocker != null)
			{
				if(state)
				{
					LoadingManager.StartShowing();
					LoadingUIBlocker.SetState(true);
				}
				else
				{
					LoadingManager.StopShowing(()=>
					{
						LoadingUIBlocker.SetState(false);
					});
				}
			}
		}
	}
}
