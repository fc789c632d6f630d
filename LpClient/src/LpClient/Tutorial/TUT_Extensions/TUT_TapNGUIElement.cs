/*
 * Tutorial step that makes the player tap one NGUI widget. On enable it finds the target (by name
 * under the UI root if none is assigned) and collects buttons to hide or disable from containers,
 * minus the exceptions and the target itself. It saves those buttons' click delegates, hides or
 * clears them, hooks a click handler onto the target and points the tutorial arrow at it.
 * OnDisable reverses each of these steps. The target itself is restored and re-saved through
 * TutorialManager's shared button storage, while this step's own storage covers the other buttons.
 */
using System.Collections;
using System.Collections.Generic;
using LpClient.ClientLogic;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.NewInputSystem;
using LpClient.NewInputSystem.InputProcessingWrapper.UI;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_TapNGUIElement : TutorialConstraintStep
    {
        [Header("NGUI Target")]

        public UIWidget NGUITarget;
        public bool KeepTargetVisibleAfterStepDone;
        public bool KeepTargetEnabledAfterStepDone;
        public string UnbornNGUITargetName;
        public Vector3 ArrowOffset;

        [Header("Other Related NGUI Elements")]
        public Transform ContainerOfButtonsToDisable;
        public List<UIButton> ExceptionInDisablingContainer;

        public Transform ContainerOfButtonsToHide;
        public List<UIButton> ExceptionInHidingContainer;

        public List<UIButton> AdditionalNGUIButtonsToDisable;
        public List<UIButton> AdditionalNGUIButtonsToHide;

        /// <summary>
        /// When true, HandleNGUIOnClick is inserted at index 0 of the button's onClick list so it
        /// runs before the button's own delegates; otherwise it is appended and runs after them.
        /// </summary>
        public bool TriggerEventFirst;

        protected EventDelegate _NGUIOnClickEventDelegate;
        /// <summary>
        /// Created fresh on every enable; holds the delegates saved for this step's hidden and
        /// disabled buttons until OnDisable reloads them.
        /// </summary>
        public TutorialButtonStorage TutorialButtonStorage { get; protected set; }
        protected UIWidget[] _NGUITargetsChildren;

        protected UIRoot _uiRoot;


        protected override void HandleAutoplay()
        {
            base.HandleAutoplay();
            StartCoroutine(HandleAutoplayCoroutine());
        }


        /// <summary>
        /// Waits AutoplayStepDelay (2 s) and then sends OnClick to the target's GameObject, which
        /// fires the same onClick list as a real tap, including HandleNGUIOnClick.
        /// </summary>
        private IEnumerator HandleAutoplayCoroutine()
        {
            yield return new WaitForSeconds(TutorialAutoplayConstant.AutoplayStepDelay);

            UIButton uiButton = NGUITarget.GetComponent<UIButton>();
            if (uiButton != null)
            {
                uiButton.SendMessage("OnClick");
            }
        }
        protected override void OnEnable()
        {
            base.OnEnable();

            TutorialButtonStorage = new TutorialButtonStorage();

            // Building placement stays blocked for the life of the step; OnDisable turns it back
            // on.
            ToggleBuildingPlacementPermission(false);
            if (NGUITarget == null)
            {
                // Must happen before the two searches below, which remove the target's button from
                // the collected lists; TrainUnitStep's override also fills the container and
                // exception fields those searches read.
                NGUITarget = FindNGUITarget();
            }

            SearchForAndAddButtonsToDisable();
            SearchForAndAddButtonsToHide();

            // Delegates are saved before hiding or clearing so OnDisable can reload them.
            foreach (var uiButton in AdditionalNGUIButtonsToHide)
            {
                TutorialButtonStorage.SaveNguiButtonDelegates(uiButton);
                TutorialButtonStorage.HideNguiButton(uiButton);
            }

            foreach (var uiButton in AdditionalNGUIButtonsToDisable)
            {
                TutorialButtonStorage.SaveNguiButtonDelegates(uiButton);
                TutorialButtonStorage.ClearNguiButtonDelegates(uiButton);
            }

            HookOntoNguiButton(NGUITarget);

            if (_uiRoot == null)
            {
                _uiRoot = FindObjectOfType<UIRoot>();
            }
            SetTutorialArrowOnTarget(NGUITarget.transform);

        }
        /// <summary>
        /// First restores the target through the manager's shared storage, undoing a hide or clear
        /// left by an earlier step's UnhookFromNguiButton, then saves its current delegates there
        /// again before this step adds its own handler.
        /// </summary>
        protected void HookOntoNguiButton(UIWidget nguiTarget)
        {
            TutorialManager.TutorialButtonStorage.LoadNguiButtonDelegates(nguiTarget.GetComponent<UIButton>());
            TutorialManager.TutorialButtonStorage.ShowNguiButton(nguiTarget.GetComponent<UIButton>());
            TutorialManager.TutorialButtonStorage.SaveNguiButtonDelegates(nguiTarget.GetComponent<UIButton>());

            TutorialButtonStorage.LoadNguiButtonDelegates(nguiTarget.GetComponent<UIButton>());
            TutorialButtonStorage.ShowNguiButton(nguiTarget.GetComponent<UIButton>());

            _NGUIOnClickEventDelegate = new EventDelegate(HandleNGUIOnClick);
            if (TriggerEventFirst)
            {
                nguiTarget.GetComponent<UIButton>().onClick.Insert(0, _NGUIOnClickEventDelegate);
            }
            else
            {
                nguiTarget.GetComponent<UIButton>().onClick.Add(_NGUIOnClickEventDelegate);
            }
        }


        protected void SetTutorialArrowOnTarget(Transform target)
        {
            if (target != null)
            {
                TutorialArrow.GetComponent<NGUIWidgetFollowing>().enabled = true;
                TutorialArrow.GetComponent<NGUIWidgetFollowing>().TargetWidget = target;
                // Places the arrow above the target: with NGUITarget.height 100 and a zero
                // ArrowOffset the y offset is 100 / 2.5 = 40. The height always comes from
                // NGUITarget, even when a different transform is passed in.
                TutorialArrow.GetComponent<NGUIWidgetFollowing>().Offset = new Vector3(0, NGUITarget.height / 2.5f, 0) + ArrowOffset;
                TutorialArrow.GetComponent<TutorialArrow>().ArrowDirection = TutorialArrowDirection;
                TutorialArrow.GetComponent<NGUIWidgetFollowing>().MoveTransform();
                TutorialArrow.gameObject.SetActive(true);
            }
            else
            {
                // A null target turns off following and hides the arrow.
                TutorialArrow.GetComponent<NGUIWidgetFollowing>().enabled = false;
                TutorialArrow.gameObject.SetActive(false);
            }
        }
        void SearchForAndAddButtonsToHide()
        {
            if (ContainerOfButtonsToHide == null)
                return;

            // Every UIButton under the container is added, then the target's button and each
            // listed exception are taken out again.
            var containerButtons = ContainerOfButtonsToHide.GetComponentsInChildren<UIButton>();
            AdditionalNGUIButtonsToHide.AddRange(containerButtons);

            AdditionalNGUIButtonsToHide.Remove(NGUITarget.GetComponent<UIButton>());

            foreach (var uiButton in ExceptionInHidingContainer)
            {
               AdditionalNGUIButtonsToHide.Remove(uiButton); 
            }
        }

        void SearchForAndAddButtonsToDisable()
        {
            if (ContainerOfButtonsToDisable == null)
                return;

            var containerButtons = ContainerOfButtonsToDisable.GetComponentsInChildren<UIButton>();
            AdditionalNGUIButtonsToDisable.AddRange(containerButtons);

            AdditionalNGUIButtonsToDisable.Remove(NGUITarget.GetComponent<UIButton>());

            foreach (var uiButton in ExceptionInDisablingContainer)
            {
                AdditionalNGUIButtonsToDisable.Remove(uiButton);
            }
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            ToggleBuildingPlacementPermission(true);

            foreach (var uiButton in AdditionalNGUIButtonsToHide)
            {
                TutorialButtonStorage.ShowNguiButton(uiButton);
            }

            foreach (var uiButton in AdditionalNGUIButtonsToDisable)
            {
                // Reloads the delegates saved in OnEnable, giving those buttons their click
                // behaviour back.
                TutorialButtonStorage.LoadNguiButtonDelegates(uiButton);
            }

            UnhookFromNguiButton(NGUITarget);

            SetTutorialArrowOnTarget(null);
        }
        /// <summary>
        /// Unless the matching Keep flag is set, the target is hidden or has its delegates cleared
        /// through the shared storage, and stays that way until a later step hooks it again.
        /// </summary>
        protected void UnhookFromNguiButton(UIWidget nguiTarget)
        {
            nguiTarget.GetComponent<UIButton>().onClick.Remove(_NGUIOnClickEventDelegate);

            if (KeepTargetVisibleAfterStepDone == false)
            {
                TutorialManager.TutorialButtonStorage.HideNguiButton(nguiTarget.GetComponent<UIButton>());
            }
            if (KeepTargetEnabledAfterStepDone == false)
            {
                TutorialManager.TutorialButtonStorage.ClearNguiButtonDelegates(nguiTarget.GetComponent<UIButton>());
            }
        }

        protected virtual UIWidget FindNGUITarget()
        {
            if (_uiRoot == null)
            {
                _uiRoot = FindObjectOfType<UIRoot>();
            }
            // Transform.Find looks only at direct children of the UI root unless the name is a
            // slash-separated path.
            Transform nguiTargetTransform = _uiRoot.transform.Find(UnbornNGUITargetName);
            var nguiTarget = nguiTargetTransform.GetComponent<UIWidget>();
            return nguiTarget;
        }



        /// <summary>
        /// Any tap on the target advances the tutorial; subclasses override this to change that.
        /// </summary>
        protected virtual void HandleNGUIOnClick()
        {
            GoToNextStep();
        }
    }
}
