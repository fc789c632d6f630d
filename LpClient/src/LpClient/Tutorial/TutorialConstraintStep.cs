/*
 * A single tutorial step. When enabled, it raises the shared arrow's panel above the UI, shows its
 * dialog or helper message (or clears the characters) and switches the listed objects on or off.
 * When advanced, it hides itself, records its checkpoint, shows the next step and logs a metric.
 * Awake must run before anything else, because it resolves the parent GenericTutorialManager whose
 * arrow prefab and metric category every later call uses. Subclasses add autoplay behaviour and
 * can redirect which step comes next.
 */
using Common.Enum;
using Common.Tutorial;
using LpClient.Audio;
using LpClient.GameEvents;
using LpClient.GameSystems.Campaign;
using LpClient.Metrics;
using LpClient.NewInputSystem;
using LpClient.Tutorial.PopupSystem;
using LpClient.Utility;
using LpClient.Utility.Generic;
using System;
using System.Collections;
using UnityEngine;

namespace LpClient.Tutorial
{
	public class TutorialConstraintStep : MonoBehaviour
	{
		public string MetricName;

		[Header("Tutorial Settings")] public string TutorialDialog;
		public SiniHelp TutorialMessage;
		public Transform NextStep;
		public TutorialCheckpoint CheckpointOnSuccess;
		public ArrowDirection TutorialArrowDirection;
		public Vector2 SiniOffset;
		public SoundName SiniVoice;
		public bool PlaySiniVoice;
		public bool DisableBackgroundOverlay;
		public bool DisableNextMessageOverlay;
		public GameObject[] GameObjectsToEnable = null;
		public GameObject[] GameObjectsToDisable = null;

		protected GameObject TutorialArrow;

		/// <summary>
		/// Subclasses override this to pick the next step at runtime; by default it is the NextStep
		/// field, and null makes this step the end of the chain.
		/// </summary>
		protected virtual Transform NextTutorialStep
		{
			get { return NextStep; }
		}

		private string _metricCategoryName;
		protected GenericTutorialManager TutorialManager;

		/// <summary>
		/// Needs a GenericTutorialManager on this object or a parent; without one the next line
		/// fails and the step cannot run.
		/// </summary>
		protected virtual void Awake()
		{
			TutorialManager = gameObject.GetComponentInParent<GenericTutorialManager>();

			TutorialArrow = TutorialManager.TutorialArrowPrefab.gameObject;
			_metricCategoryName = TutorialManager.MetricCategoryName;
		}

		public virtual void GoToNextStep(Action callBack)
		{
			ActivateNextStep(callBack);
		}

		public virtual void GoToNextStep()
		{
			ActivateNextStep();
		}

		/// <summary>
		/// Steps run in order: hide this step, record the checkpoint, then show the next step. The
		/// metric is sent only when both the category and the metric name are set; for example,
		/// category "intro" and name "build" log "tutorial:intro:build".
		/// </summary>
		private void ActivateNextStep(Action callBack = null)
		{
			transform.SetState(false);
			HandleCheckpoint(callBack);

			if (NextTutorialStep != null)
			{
				NextTutorialStep.SetState(true);
			}

			if (!string.IsNullOrEmpty(_metricCategoryName))
			{
				if (!string.IsNullOrEmpty(MetricName))
				{
					MetricsWrapper.LogMetrics("tutorial:" + _metricCategoryName + ":" + MetricName);
				}
			}
		}

		/// <summary>
		/// A step whose CheckpointOnSuccess is Invalid records nothing, and the callback passed in
		/// is then never invoked on this path.
		/// </summary>
		protected void HandleCheckpoint(Action callBack = null)
		{
			if (CheckpointOnSuccess != TutorialCheckpoint.Invalid)
				ClientCache.CheckpointManager.MarkCheckpointAsReached(CheckpointOnSuccess, callBack);
		}

		/// <summary>
		/// Runs each time the step is shown. Null arrays are skipped, and the enable list is
		/// applied before the disable list, so an object in both lists ends up switched off.
		/// </summary>
		protected virtual void OnEnable()
		{
			SetTutorialAboveAllUiElements();
			HandleTutorialMessage();

			if (GameObjectsToEnable != null)
			{
				foreach (GameObject gameObject in GameObjectsToEnable)
				{
					gameObject.SetState(true);
				}
			}

			if (GameObjectsToDisable != null)
			{
				foreach (GameObject gameObject in GameObjectsToDisable)
				{
					gameObject.SetState(false);
				}
			}
		}

		protected void SetTutorialAboveAllUiElements()
		{
			// The arrow is hidden while no step points with it, so its panel is looked up inactive
			// too.
			TutorialArrow.GetComponentInChildren<UIPanel>(true).sortingLayerName = "UI";
			TutorialArrow.GetComponentInChildren<UIPanel>(true).depth = 500;
		}

		/// <summary>
		/// Counterpart that returns the arrow panel to the Default layer at depth 0, for steps that
		/// must let other UI draw over it.
		/// </summary>
		protected void SetTutorialBelowAllUiElements()
		{
			TutorialArrow.GetComponentInChildren<UIPanel>(true).sortingLayerName = "Default";
			TutorialArrow.GetComponentInChildren<UIPanel>(true).depth = 0;
		}

		/// <summary>
		/// A dialog key takes priority over a helper message. With neither set, both characters are
		/// removed, so a step without text clears what the previous step showed. The two overlay
		/// flags are inverted before use.
		/// </summary>
		private void HandleTutorialMessage()
		{
			if (!string.IsNullOrEmpty(TutorialDialog))
			{
				DialogSystem.Instance.ShowDialog(TutorialDialog);
			}
			else if (TutorialMessage != SiniHelp.None)
			{
				Sini.Instance.ShowMessage(TutorialMessage, SiniVoice);
				Sini.Instance.SetCharacterOffset(SiniOffset);
				Sini.Instance.ToggleBackgroundOverlay(!DisableBackgroundOverlay);
				Sini.Instance.ToggleNextMessageOverlay(!DisableNextMessageOverlay);
			}
			else
			{
				Sini.Instance.DestroyCurrentCharacter();
				Overseer.Instance.DestroyCurrentCharacter();
			}
		}

		/// <summary>
		/// Hides the shared arrow whenever any step goes away, so a step that needs the arrow must
		/// show it again itself.
		/// </summary>
		protected virtual void OnDisable()
		{
			TutorialArrow.SetActive(false);
		}

		/// <summary>
		/// Autoplay is checked once, in Start; the base HandleAutoplay does nothing, so only
		/// subclasses react to it.
		/// </summary>
		protected virtual void Start()
		{
			if (TutorialAutoplayConstant.AutoplayTutorial)
			{
				HandleAutoplay();
			}
		}

		protected virtual void HandleAutoplay()
		{
		}

		/// <summary>
		/// Autoplay coroutine: it lets one frame pass so messages started this frame can begin,
		/// then polls every frame until neither character is showing, and then advances.
		/// </summary>
		protected IEnumerator ProceedOnceCharactersAreDone()
		{
			yield return null;

			while (Sini.Instance.IsShowing || Overseer.Instance.IsShowing)
			{
				yield return null;
			}

			GoToNextStep();
		}

		/// <summary>
		/// Sets both move permissions together so they never disagree.
		/// </summary>
		protected void ToggleBuildingPlacementPermission(bool isAllowed)
		{
			BuildingManagementHandler.Instance.AllowMove = isAllowed;
			BuildingManagementHandler.Instance.AllowPlacementMove = isAllowed;
		}

		protected void ToggleBuildingSelectionPermission(bool isAllowed)
		{
			BuildingManagementHandler.Instance.AllowSelect = isAllowed;
		}
	}
}
