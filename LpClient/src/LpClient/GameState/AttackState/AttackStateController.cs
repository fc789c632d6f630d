/*
 * Controls the attack game state, which builds a fresh attack scene from a prefab on each
 * activation and destroys it on deactivation. Both activation paths show the persistent view, hide
 * the main UI, instantiate the scene under this controller, take its UI container and camera
 * handler, and register the camera before starting the game. Neither override calls the base
 * class, so scene containers and the tutorial are not toggled here. Deactivation restores the main
 * UI one frame later through a coroutine.
 */
using System;
using System.Collections;
using LpClient.Combat;
using LpClient.GameEvents.Subscribers;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GameState.AttackState
{
    public class AttackStateController : BaseGameStateController
    {
        public Transform PersistentViewScene;

        public GameObject AttackScene;

        GameObject _attackScene;

        protected override float GameStateDefaultZoomLevel {
            get { return Common.Constants.Conf.Instance.ZoomConstant.DefaultAttackSceneZoom; }
        }

        public override void ActivateWithoutLoading()
        {
            PersistentViewScene.SetState(true);
            MainUiRoot.SetState(false);
            transform.SetState(true);

            // UiContainer and CameraGestureInputHandler are taken from the new instance, and
            // UpdateCamera must come after these assignments because it hands that handler to
            // CameraWrapper.
            _attackScene = Instantiate(AttackScene);
            _attackScene.transform.parent = transform;
            var attackScene = _attackScene.GetComponent<AttackScene>();
            UiContainer = attackScene.UiContainer;
            CameraGestureInputHandler = attackScene.CameraGestureInputHandler;
            CameraGestureInputHandler.InitParamaters();
            UpdateCamera ();

            // The path without loading starts the game with an empty completion callback.
            attackScene.StartGame(() =>
            {
            });
        }


        public override void ActivateWithLoading(Action callBackLoadingFinished)
        {
            PersistentViewScene.SetState(true);
            MainUiRoot.SetState(false);
            transform.SetState(true);

            _attackScene = Instantiate(AttackScene);
            _attackScene.transform.parent = transform;
            var attackScene = _attackScene.GetComponent<AttackScene>();
            UiContainer = attackScene.UiContainer;
            CameraGestureInputHandler = attackScene.CameraGestureInputHandler;
            CameraGestureInputHandler.InitParamaters();
            UpdateCamera ();

            attackScene.StartGame(callBackLoadingFinished);
        }

        public override void Deactivate(GameState nextState)
        {
            StartCoroutine(ActivateMainUiCoroutine());
            PersistentViewScene.SetState(false);


            // Covers a deactivation that happens before any activation has created a scene.
            if (_attackScene != null)
            {
                DestroyImmediate(_attackScene.gameObject);
            }
        }

        /// <summary>
        /// Waits one frame before showing the main UI and hiding this controller.
        /// </summary>
        private IEnumerator ActivateMainUiCoroutine()
        {
            yield return null;
            MainUiRoot.SetState(true);
            transform.SetState(false);
        }

        protected override IGameStatePersistentLogic GeneratePersistentLogic()
        {
            return new AttackStatePersistentLogic();
        }
    }
}
