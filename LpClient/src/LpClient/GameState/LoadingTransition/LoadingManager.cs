/*
 * Drives the transition loading screen through an Animator's start and stop triggers. It counts as
 * showing while the animator is outside its None state and the wrapper is active, or while the
 * begin-loading screen is not yet gone. Stopping starts a coroutine that waits until nothing
 * shows, then hides the wrapper and runs the callback; starting again cancels that wait.
 */
using System;
using System.Collections;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GameState.LoadingTransition
{
	public class LoadingManager : MonoBehaviour
	{
		private static string StartAnimationTrigger = "StartAnimation";
		private static string StopAnimationTrigger = "StopAnimation";

		private static string NonLoadingStateName = "None";
		private static string MiddleLoadingStateName = "transition_Middle";
		
		public Animator LoadingAnimator;
		public GameObject LoadingWrapper;
		private GameObject _beginLoadingContainer;
		private readonly BeginLoadingController _beginLoading = new BeginLoadingController();
		private Coroutine _stopRoutine;

        public bool IsShowingLoading()
        {
            return (!LoadingAnimator.GetCurrentAnimatorStateInfo(0).IsName(NonLoadingStateName) && LoadingWrapper.activeInHierarchy)
                || !_beginLoading.IsDisabled;
        }

	    public bool IsShowingMiddleLoading()
	    {
	        return LoadingAnimator.GetCurrentAnimatorStateInfo(0).IsName(MiddleLoadingStateName);
	    }

		public void StartShowing()
		{
			LoadingWrapper.SetState(true);

		    // When a pending stop is cancelled, its callback never runs.
		    bool stopPending = _stopRoutine != null;
		    if (stopPending)
		    {
		        StopCoroutine(_stopRoutine);
		        _stopRoutine = null;
		    }

		    // The start trigger is set only when not already showing or while stopping, avoiding
		    // a restart of a running animation.
		    if (!IsShowingLoading() || stopPending)
		    {
		        LoadingAnimator.SetTrigger(StartAnimationTrigger);
		        LoadingAnimator.ResetTrigger(StopAnimationTrigger);
		    }
		}

		public void StopShowing(Action callBack = null)
		{
			LoadingAnimator.SetTrigger(StopAnimationTrigger);
			_beginLoading.Disable();

			_stopRoutine = StartCoroutine(PrepareLoadingFinished(callBack));
		}
		
		/// <summary>
		/// Polls once a frame. While the begin-loading screen exists, this also waits for its
		/// delayed destroy.
		/// </summary>
		private IEnumerator PrepareLoadingFinished(Action callBack)
		{
			while(IsShowingLoading())
			{
				yield return null;
			}

			_stopRoutine = null;
			LoadingWrapper.SetState(false);
			if(callBack != null)
			{
				callBack();
			}
		}
	}
}
