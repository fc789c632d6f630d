/*
 * Tutorial step that makes the player tap a scene object outside NGUI, found by name with
 * GameObject.Find when none is assigned. While the step is active, building moves and placement
 * moves are blocked, and the tutorial arrow follows the target through UIBuildingFollowing. If the
 * target has a Button, that world-space button is enabled and its click advances the tutorial;
 * otherwise the arrow only marks the object. OnDisable removes the listener, disables the button
 * again and lifts the movement locks.
 */
using System.Collections;
using System.Diagnostics;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.IAP;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace LpClient.Tutorial.TUT_Extensions
{
	public class TUT_TapNonNGUIElement : TutorialConstraintStep
	{
		[Header("Non-NGUI Target")]
		public GameObject NonNGUITarget;
		public string UnbornNonNGUITargetName;
		public Vector3 ArrowOffset;

		public Vector3 ButtonArrowOffset;

		protected float _tutorialArrowYLocalPos;

		protected EventDelegate _OnClickEventDelegate;

		protected Button _nonNGUITargetButton;
		/// <summary>
		/// Evaluated on every access, so it reflects whatever NonNGUITarget currently holds.
		/// </summary>
		protected bool TargetIsButton
		{
			get { return NonNGUITarget != null && NonNGUITarget.GetComponent<Button>() != null; }
		}

		protected override void HandleAutoplay()
		{
			base.HandleAutoplay();
			StartCoroutine(HandleAutoplayCoroutine());
		}

		/// <summary>
		/// Autoplay fires only for Button targets: after the 2 s delay the button's onClick is
		/// invoked, which reaches HandleNonNGUIOnClick through the listener added in OnEnable.
		/// </summary>
		private IEnumerator HandleAutoplayCoroutine()
		{
			yield return new WaitForSeconds(TutorialAutoplayConstant.AutoplayStepDelay);

			if (TargetIsButton == true)
			{
				_nonNGUITargetButton.onClick.Invoke();
			}

		}
		protected override void OnEnable()
		{
			base.OnEnable();

			SetTutorialBelowAllUiElements();
			BuildingManagementHandler.Instance.AllowMove = false;
			BuildingManagementHandler.Instance.AllowPlacementMove = false;

			if (NonNGUITarget == null)
			{
				NonNGUITarget = FindNonUITarget();
			}
			
			if (NonNGUITarget != null)
			{
				TutorialArrow.gameObject.SetActive(true);

				UIBuildingFollowing uiBuildingFollowing = TutorialArrow.GetComponent<UIBuildingFollowing>();

				// Button targets take ButtonArrowOffset, other objects take ArrowOffset.
				if (TargetIsButton == true)
				{
					_nonNGUITargetButton = NonNGUITarget.GetComponent<Button>();

					TutorialManager.WorldSpaceUIButtonsEnable(_nonNGUITargetButton);
					_nonNGUITargetButton.onClick.AddListener(HandleNonNGUIOnClick);

					_tutorialArrowYLocalPos = NonNGUITarget.GetComponent<RectTransform>().rect.height;
					uiBuildingFollowing.Offset = ButtonArrowOffset;
				}
				else
				{
					_tutorialArrowYLocalPos = 1f;
					uiBuildingFollowing.Offset = ArrowOffset;
				}

				uiBuildingFollowing.SetTarget(NonNGUITarget.transform);
				uiBuildingFollowing.enabled = true;
				TutorialArrow.GetComponent<TutorialArrow>().ArrowDirection = TutorialArrowDirection;

			}
		}

        protected override void OnDisable()
        {
            base.OnDisable();

            BuildingManagementHandler.Instance.AllowMove = true;
            BuildingManagementHandler.Instance.AllowPlacementMove = true;

            if (TargetIsButton == true)
            {
                _nonNGUITargetButton.onClick.RemoveListener(HandleNonNGUIOnClick);
                TutorialManager.WorldSpaceUIButtonsDisable(_nonNGUITargetButton);
            }

            TutorialArrow.GetComponent<UIBuildingFollowing>().enabled = false;
            TutorialArrow.gameObject.SetActive(false);
        }

        protected virtual GameObject FindNonUITarget()
        {
            // GameObject.Find matches only active objects and returns null when none has this
            // name, in which case OnEnable skips the arrow setup.
            GameObject targetGameObject = GameObject.Find(UnbornNonNGUITargetName);
            return targetGameObject;
        }
        protected virtual void HandleNonNGUIOnClick()
        {
            GoToNextStep();
        }
    }
}
