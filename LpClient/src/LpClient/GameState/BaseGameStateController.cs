/*
 * Shared base for game-state controllers. Activation registers the state's camera, shows its scene
 * containers, recenters the camera and starts the tutorial, and deactivation hides the containers
 * and stops the tutorial. With loading, the recentering and the tutorial start wait until
 * SceneStarter finishes, right after the caller's callback. Subclasses supply the default zoom and
 * the persistent logic object.
 */
using System;
using Common.Constants;
using LpClient.GameEvents.Subscribers;
using LpClient.NewInputSystem;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.Utility;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.GameState
{
    public abstract class BaseGameStateController : MonoBehaviour, IGameStateController
    {
        public Transform MainUiRoot;
        IGameStatePersistentLogic _persistentLogic;
        /// <summary>
        /// Created on first read through GeneratePersistentLogic and then cached; assigning
        /// replaces it, and assigning null makes the next read generate a new one.
        /// </summary>
        public IGameStatePersistentLogic PersistentLogic
        {
            get
            {
                if (_persistentLogic == null)
                {
                    _persistentLogic = GeneratePersistentLogic();
                }
                return _persistentLogic;
            }
            set { _persistentLogic = value; }
        }

        public SceneStart SceneStarter;
        public Transform[] SceneContainers;

        public GameObject UiContainer;

		public Tutorial.TutorialChecker.AbstractTutorialChecker Tutorial;

        public Camera MainCamera;

        public CameraGestureInputHandler CameraGestureInputHandler;

        protected abstract float GameStateDefaultZoomLevel { get; }

        public virtual void ActivateWithoutLoading()
        {
            UpdateCamera ();
            SceneContainers.SetState(true);
            ResetCamera ();
            ToggleTutorial (true);
        }

        public virtual void ActivateWithLoading(Action onLoadingFinished)
        {
            UpdateCamera ();
            SceneContainers.SetState(true);
            SceneStarter.StartSceneLoading(() =>
                {
                    onLoadingFinished.Invoke();
                    ResetCamera();
					ToggleTutorial (true);
                });
        }

        public virtual void Deactivate(GameState nextState)
        {
            SceneContainers.SetState(false);
			ToggleTutorial (false);	
        }

		protected void ToggleTutorial(bool isActive)
		{
			// A state without a tutorial checker skips tutorial handling.
			if (Tutorial != null) 
			{
				if (isActive) 
				{
					Tutorial.TryStartTutorial ();
				} 
				else 
				{
					Tutorial.TryStopActiveTutorial ();
				}
			}
		}

		protected void UpdateCamera()
		{
			SingletonMonoBehaviourSimple<CameraWrapper>.Instance.SetCamera(MainCamera, CameraGestureInputHandler);
		}

        protected virtual void ResetCamera()
        {
            CameraGestureInputHandler.InitParamaters();
            // Centers on the origin at the subclass's default zoom, after InitParamaters has reset
            // the gesture handler.
            SingletonMonoBehaviourSimple<CameraWrapper>.Instance.CenterToTarget(Vector2.zero, GameStateDefaultZoomLevel);
        }

        protected abstract IGameStatePersistentLogic GeneratePersistentLogic();
    }
}
