/*
 * Plays a full-screen reveal for newly obtained relics on the galaxy map, then puts each relic
 * back and records it as seen. StartIntroduction blocks input, fades out the main UI and flies the
 * camera to the alliance's master object. On arrival, the RelicIntroductionManager queue supplies
 * modules whose IntroduceRelic coroutines run one after another, each chaining the next. Each
 * reveal moves the relic graphics onto a world-space UI layer, zooms them in at screen centre with
 * a firework and text, and zooms them back out. When the queue is empty, input, map info and UI
 * are restored and the ended modules are destroyed.
 */
using System;
using System.Collections;
using Common.Logic;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Objects.GalaxyObject.GalaxyObjectShapes;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.NewInputSystem.InputProcessingWrapper;
using LpClient.UIRevamped.UiSpawner;
using LpClient.Utility.Generic;
using UnityEngine;
using Events = LpClient.GameEvents.Events;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.RelicIntroduction
{
	public class RelicIntroductionModule : MonoBehaviour
	{
		/// <summary>
		/// Full uniform scale of the relic while it fills the screen; the zoom-in starts from half
		/// of it, 6.
		/// </summary>
		private const float RelicScale = 12;
		private const float IntroductionTime = 1;
		private const float DelayBetweenRelics = 1;
		/// <summary>
		/// Layer used while the graphics are detached; the original layer, captured in the
		/// settings, is restored afterward.
		/// </summary>
		private const int UiWorldSpaceLayer = 26;
		/// <summary>
		/// Depth passed to ScreenToWorldPoint, so the centre-screen target lies this far in front
		/// of the camera.
		/// </summary>
		private const float ApproximateZDistanceToCamera = 5000;
		/// <summary>
		/// ToggleMainUi multiplies this by 8, giving 0.08 alpha per frame, so a fade lasts about 13
		/// frames whatever the frame time.
		/// </summary>
		private const float MapInfoFadeInSpeed = 0.01f;
		private const int UiLayer = 5;

		/// <summary>
		/// Static, so all modules share one blocker; creating a new one first destroys any existing
		/// one.
		/// </summary>
		private static GameObject _inputBlocker;

		private GalaxyObject _parentObject;
		private Transform _mainGraphics;
		private Guid _relicId;
		private GameObject _relicFirework;
		private GameObject _relicTextCanvas;
		private RelicShape _relicShape;
		private RelicRarityLabel _relicRarityLabel;
		private RelicGraphicsSettings _originalRelicGraphicsSettings;
		private RelicIntroductionManager _introductionManager;

		/// <summary>
		/// EndRelicIntroduction clears this before invoking it, so a later end call does not run it
		/// a second time.
		/// </summary>
		private Action _onIntroductionDone;

		public Guid RelicId {
			get { return _relicId; }
		}

		/// <summary>
		/// Hides the relic and its rarity label until an introduction shows them; a
		/// RelicRarityLabel is expected among the children.
		/// </summary>
		public void Init (GalaxyObject parentObject, Transform mainGraphics, Guid relicId, RelicIntroductionManager introductionManager) {
			_relicShape = GalaxyObjectShapeShifter.Instance.GetShapeShifter(GalaxyObjectType.Relic) as RelicShape;
			_parentObject = parentObject;
			_mainGraphics = mainGraphics;
			_relicId = relicId;
			_relicRarityLabel = GetComponentInChildren<RelicRarityLabel>();
			_introductionManager = introductionManager;

			ToggleRelicGraphics(false);
			ToggleRelicRarityLabel(false);
		}

		/// <summary>
		/// Saves the callback for EndRelicIntroduction, blocks input and starts the UI fade-out
		/// without waiting for it.
		/// </summary>
		public void StartIntroduction (Action onIntroductionDone) {
			_onIntroductionDone = onIntroductionDone;
			_originalRelicGraphicsSettings = GetRelicGraphicsSetting(_mainGraphics);

			ToggleInputBlocker(true);
			StartCoroutine(ToggleMainUi(false));

			// The queue is started only once the camera arrives; the first dequeued module's
			// IntroduceRelic runs on this component, not on that module.
			GalaxyObject parentAs = _parentObject.Data.GetMasterAllianceObject as GalaxyObject;
			if (parentAs != null) {
				CameraWrapper.Instance.LerpToTargetWithSpeed((Vector2)parentAs.transform.position, Common.Constants.Conf.Instance.ZoomConstant.RelicIntroductionFocuserSpeed,
					Common.Constants.Conf.Instance.ZoomConstant.DefaultMapSceneZoom, true, () => {
						Events.Fire(new GameEvents.InheritedGameEvents.RelicEvents.RelicIntroductionStartedEvent());

						RelicIntroductionModule nextIntro = _introductionManager.TryDequeueIntroduction();
						if (nextIntro != null) {
							StartCoroutine(nextIntro.IntroduceRelic());
						}
						else {
							OnRelicIntroductionEnd();
						}
					}, false);
			}
			else {
				// With no master object there is nowhere to fly to, so one queued entry is
				// dequeued and dropped, the relic is shown in place and the batch ends at once.
				_introductionManager.TryDequeueIntroduction();
				ToggleRelicGraphics(true);
				OnRelicIntroductionEnd();
			}
		}

		/// <summary>
		/// Reveals this module's relic, then either chains the next queued module after
		/// DelayBetweenRelics or, when the queue is empty, restores the map.
		/// </summary>
		private IEnumerator IntroduceRelic () {
			ToggleTouchInteraction(false);
			ToggleMapInfo(false);
			ToggleRelicGraphics(true);
			DetachMainGraphics();
			// Captured again after detaching, because local position and scale are now relative to
			// the new parent, and the zoom-out lerps back to these values.
			_originalRelicGraphicsSettings = GetRelicGraphicsSetting(_mainGraphics);

			yield return StartCoroutine(ShowFullScreenRelicGraphics());

			yield return new WaitForSeconds(IntroductionTime);

			FadeTextCanvas();
			float time = 0;
			float progress = 0;
			// Runs until the zoom-out curve reaches 1, so the curve must end at or above 1.
			while (progress < 1.0f) {
				time += Time.deltaTime;
				progress = _relicShape.RelicIntroductionZoomOutCurve.Evaluate(time);
				MoveRelicPosition(progress);

				yield return null;
			}

			// Ends this relic before checking the queue, so it is already reattached, marked seen
			// and collected as ended when the next one starts.
			EndRelicIntroduction();
			RelicIntroductionModule nextIntro = _introductionManager.TryDequeueIntroduction();
			if (nextIntro == null) {
				// Started on the parent object rather than here, so the completion coroutine keeps
				// running while it destroys the modules collected in CleanUpTrash.
				_parentObject.StartCoroutine(OnRelicIntroductionCompletedCoroutine());

				Events.Fire(new GameEvents.InheritedGameEvents.RelicEvents.RelicIntroductionEndedEvent());
			}
			else {
				yield return new WaitForSeconds(DelayBetweenRelics);
				// Waiting on the next module nests the chain, so this coroutine only finishes
				// after every later relic has.
				yield return StartCoroutine(nextIntro.IntroduceRelic());
			}
		}

		/// <summary>
		/// Returns at once when the root panel already has the target alpha.
		/// </summary>
		private IEnumerator ToggleMainUi(bool isActive) {
			UIRoot mainUiRoot = UiSpawner.Instance.UiRoot;
			UIPanel mainUiPanel = mainUiRoot.GetComponent<UIPanel>();
			if (isActive && Mathf.Abs(mainUiPanel.alpha - 1) < 1e-06f) {
				yield break;
			}
			if (!isActive && mainUiPanel.alpha < 1e-06f) {
				yield break;
			}

			float progress = 0;
			while (progress < 1.0f) {
				progress += MapInfoFadeInSpeed * 8;
				float alpha = isActive ? progress : 1 - progress;
				mainUiPanel.alpha = alpha;
				yield return null;
			}
		}

		/// <summary>
		/// Graphics are reattached under the object's Graphics transform before their layer and
		/// transform are reset, and the spawned children are destroyed before the callback runs.
		/// </summary>
		private void EndRelicIntroduction () {
			RelicIntroductionStatusLogic.MarkRelicAsSeen(_relicId);

			ReAttachMainGraphics();
			RestoreMainGraphicsSettings(_mainGraphics, _originalRelicGraphicsSettings);
			ToggleRelicRarityLabel(true);
			CleanUpTrash();

			if (_onIntroductionDone != null) {
				Action onDone = _onIntroductionDone;
				_onIntroductionDone = null;
				onDone.Invoke();
			}
		}

		/// <summary>
		/// Fades the text to transparent over one second, ignoring time scale, as the zoom-out
		/// begins.
		/// </summary>
		private void FadeTextCanvas () {
			UnityEngine.UI.Text text = _relicTextCanvas.GetComponentInChildren<UnityEngine.UI.Text>();
			text.CrossFadeAlpha(0, 1, true);
		}

		/// <summary>
		/// The input blocker is lifted only after the UI fade-in has finished, so nothing can be
		/// tapped during the fade.
		/// </summary>
		private IEnumerator OnRelicIntroductionCompletedCoroutine () {
			ToggleTouchInteraction(true);
			ToggleMapInfo(true);
			yield return StartCoroutine(ToggleMainUi(true));
			ToggleInputBlocker(false);

			RelicIntroductionModule[] endedIntroductions = _introductionManager.GetEndedIntroductions();
			foreach (RelicIntroductionModule introModule in endedIntroductions) {
				Destroy(introModule);
			}
		}

		/// <summary>
		/// The blocker is a bare object under the UI root with a 10000-unit collider on layer 5 and
		/// a widget at depth 10000, so it takes touches before the UI beneath it.
		/// </summary>
		private void ToggleInputBlocker (bool isActive) {
			if (isActive) {
				DestroyExistingInputBlocker();

				Transform uiParent = UiSpawner.Instance.UiRoot.transform;
				_inputBlocker = new GameObject { layer = UiLayer };
				_inputBlocker.transform.SetParent(uiParent, false);
				BoxCollider col = _inputBlocker.AddComponent<BoxCollider>();
				col.size = new Vector3(10000, 10000, 10000);
				UIWidget widget = _inputBlocker.AddComponent<UIWidget>();
				widget.depth = 10000;
			}
			else {
				DestroyExistingInputBlocker();
			}
		}

		private void DestroyExistingInputBlocker () {
			if (_inputBlocker != null) {
				Destroy(_inputBlocker);
			}
		}

		/// <summary>
		/// Progress 0 gives the centre-screen position and scale, 1 the captured original ones; at
		/// 0.5 with scales 12 and 1 the scale is 6.5.
		/// </summary>
		private void MoveRelicPosition (float progress) {
			_mainGraphics.localPosition = Vector3.Lerp(_originalRelicGraphicsSettings.CenterScreenPosition, _originalRelicGraphicsSettings.OriginalPosition,
				progress);
			_mainGraphics.localScale = Vector3.Lerp(_originalRelicGraphicsSettings.CenterScreenScale, _originalRelicGraphicsSettings.OriginalScale,
				progress);
		}

		/// <summary>
		/// Each manager is optional and is skipped when its instance is null.
		/// </summary>
		private void ToggleMapInfo (bool isActive) {
			if (GalaxyMapDynamicLoader.Instance != null) {
				GalaxyMapDynamicLoader.Instance.IsDynamicLoaderEnabled = isActive;
				GalaxyMapDynamicLoader.Instance.ToggleInfoContainerFade(isActive);
				GalaxyMapDynamicLoader.Instance.ToggleBigInfoContainerFade(isActive);
			}

			if (GalaxyBookmarkManager.Instance != null) {
				GalaxyBookmarkManager.Instance.ToggleBookmarkContainer(isActive);
			}
		}

		private void ToggleTouchInteraction (bool isActive) {
			if (isActive) {
				GestureProcessingWrapper.Instance.AttachRecognizers();
			}
			else {
				GestureProcessingWrapper.Instance.RemoveRecognizers();
			}
		}

		private void ToggleRelicGraphics (bool isActive) {
			_mainGraphics.gameObject.SetActive(isActive);
		}

		private void ToggleRelicRarityLabel (bool isActive) {
			_relicRarityLabel.ToggleLabel(isActive);
		}

		/// <summary>
		/// Only the layer comes from the backup; position and scale are set to zero and one.
		/// </summary>
		private void RestoreMainGraphicsSettings (Transform mainGraphics, RelicGraphicsSettings relicGraphicsSettingsBackup) {
			NGUITools.SetChildLayer(mainGraphics.transform, relicGraphicsSettingsBackup.OriginalLayer);
			mainGraphics.localPosition = Vector3.zero;
			mainGraphics.localScale = new Vector3(1, 1, 1);
		}

		private void ReAttachMainGraphics () {
			_mainGraphics.SetParent(_parentObject.Graphics.transform);

			GalaxyObjectShape shape = GalaxyObjectShapeShifter.Instance.GetShapeShifter(GalaxyObjectType.Relic);
			GalaxyObjectShape.GalaxyObjectGraphics graphicsParam = shape.GetGraphicsParams(_parentObject.Data.SubType, _parentObject.Data.Level);
			_mainGraphics.localPosition = graphicsParam.GraphicsOffset;
		}

		/// <summary>
		/// worldPositionStays true keeps the relic where it was on screen while freeing it from the
		/// object's own transform.
		/// </summary>
		private void DetachMainGraphics () {
			NGUITools.SetChildLayer(_mainGraphics.transform, UiWorldSpaceLayer);
			_mainGraphics.SetParent(_parentObject.transform.parent, true);
		}

		/// <summary>
		/// Registers this module with the manager so OnRelicIntroductionCompletedCoroutine can
		/// destroy it later.
		/// </summary>
		private void CleanUpTrash () {
			Destroy(_relicFirework);
			Destroy(_relicTextCanvas);
			_introductionManager.CollectEndedIntroduction(this);
		}

		/// <summary>
		/// Both spawned objects are parented to the relic graphics, so they move and scale with it
		/// until CleanUpTrash destroys them.
		/// </summary>
		private IEnumerator ShowFullScreenRelicGraphics () {
			AudioManager.Instance.PlaySoundOverride(SoundName.LargeExplosion, 0.4f, 0.8f);
			AudioManager.Instance.PlaySoundOverride(SoundName.GratifyingButton, 0f, 0.12f);

			_relicFirework = Instantiate(_relicShape.RelicFirework);
			_relicFirework.transform.SetParent(_mainGraphics.transform, false);
			_relicTextCanvas = Instantiate(_relicShape.NewRelicTextCanvas);
			_relicTextCanvas.transform.SetParent(_mainGraphics.transform, false);

			_mainGraphics.localPosition = _originalRelicGraphicsSettings.CenterScreenPosition;
			// Pushes the relic 20 units against its forward axis in world space and stores the
			// result, so the zoom-out starts from this point.
			_mainGraphics.Translate(_mainGraphics.transform.forward * -20, Space.World);
			_originalRelicGraphicsSettings.CenterScreenPosition = _mainGraphics.localPosition;

			float time = 0;
			float progress = 0;

			while (progress < 1.0f) {
				// Time runs five times faster here, so a curve reaching 1 at time 1 finishes in
				// 0.2 s; scale goes from 6 to 12.
				time += Time.deltaTime * 5;
				progress = _relicShape.RelicIntroductionZoomInCurve.Evaluate(time);
				_mainGraphics.localScale = Vector3.Lerp(_originalRelicGraphicsSettings.CenterScreenScale / 2, _originalRelicGraphicsSettings.CenterScreenScale, progress);
				yield return null;
			}
		}

		/// <summary>
		/// The layer is read from the first child, so mainGraphics must have at least one child.
		/// </summary>
		private RelicGraphicsSettings GetRelicGraphicsSetting (Transform mainGraphics) {
			Camera camera = Camera.main;
			Vector3 centerScreenScale = Vector3.one * RelicScale;
			Vector3 centerScreenPosition = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth / 2f, camera.pixelHeight / 2f, ApproximateZDistanceToCamera));

			RelicGraphicsSettings settings = new RelicGraphicsSettings {
				OriginalLayer = mainGraphics.GetChild(0).gameObject.layer,
				OriginalScale = mainGraphics.localScale,
				OriginalPosition = mainGraphics.localPosition,
				CenterScreenScale = centerScreenScale,
				CenterScreenPosition = centerScreenPosition
			};

			return settings;
		}

		/// <summary>
		/// Used when no IntroduceRelic chain is running: ends this module, stops its coroutines
		/// such as the UI fade-out, and restores the map from this component.
		/// </summary>
		private void OnRelicIntroductionEnd () {
			EndRelicIntroduction();
			StopAllCoroutines();
			StartCoroutine(OnRelicIntroductionCompletedCoroutine());
			Events.Fire(new GameEvents.InheritedGameEvents.RelicEvents.RelicIntroductionEndedEvent());

			if (_onIntroductionDone != null) {
				_onIntroductionDone.Invoke();
			}
		}
	}
}
