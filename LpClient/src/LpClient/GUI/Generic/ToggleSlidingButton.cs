/*
 * Slides a target object back and forth with an NGUI TweenPosition. The target and an optional
 * overlay are activated before a slide in and deactivated after a slide out.
 * ActivityLogButtonOnClick starts a slide unless one is already running. Slide moves the target by
 * a signed distance along the chosen axis and flips State when IsToggle is set, and
 * OnTweenFinished clears the sliding flag. Clicks on the activity log container also record
 * time-spent metrics.
 */
using CommonData.EntityCommons;
using LpClient.Metrics;
using LpClient.Utility;
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class ToggleSlidingButton : MonoBehaviour
    {

        public float ManualDistance = 100;

        public enum SlideDirection
        {
            Horizontal,
            Vertical,
            HorizontalReverse,
            VerticalReverse
        }

        public SlideDirection Direction;
        public float SlideDuration = 0.5f;
        public bool IsToggle = false;
        /// <summary>
        /// True while the target is meant to be shown. A slide that starts from true moves by
        /// +distance and, with IsToggle set, ends with the target hidden.
        /// </summary>
        public bool State = true;
        public float OffSetDistance;

        public GameObject SlidingTarget;

        public bool UseManualDistance;
        public Transform OverlayDisable;

        /// <summary>
        /// Set from the start of Slide until OnTweenFinished, which keeps clicks in between from
        /// starting a second tween.
        /// </summary>
        private bool _isSliding;

        public ToggleSlidingButton()
        {
            
        }

        /// <summary>
        /// In manual mode this is ManualDistance plus OffSetDistance. Otherwise the target widget's
        /// width or height is added to OffSetDistance, or subtracted for the Reverse directions, so
        /// a 300-wide widget with offset 20 gives -280 for HorizontalReverse. With no target or
        /// widget it is just OffSetDistance.
        /// </summary>
        private float _slidingDistance
        {
            get
            {
                if (UseManualDistance)
                {
                    return ManualDistance + OffSetDistance;
                }

                var distance = OffSetDistance;
                if (SlidingTarget != null)
                {
                    var widget = SlidingTarget.GetComponent<UIWidget>();
                    if (widget != null)
                    {
                        if (Direction == SlideDirection.Horizontal)
                        {
                            distance += widget.width;
                        }
                        else if (Direction == SlideDirection.Vertical)
                        {
                            distance += widget.height;
                        }
                        else if (Direction == SlideDirection.HorizontalReverse)
                        {
                            distance -= widget.width;
                        }
                        else if (Direction == SlideDirection.VerticalReverse)
                        {
                            distance -= widget.height;
                        }
                    }
                }
                return distance;
            }
        }

        public void ActivityLogButtonOnClick()
        {
            if (SlidingTarget != null && !_isSliding)
            {
                Slide(SlidingTarget, _slidingDistance);
               // Only a target whose parent is named ActivityLogContainer reports metrics.
               if(SlidingTarget.transform.parent.name == "ActivityLogContainer")
               {
                // Slide has already flipped State when IsToggle is set, so true here means the log
                // is being opened and its access time is recorded. False means it is closing, and
                // the time spent is logged.
                if(State == true)
                {
                    TimeSpentMetric.SetAccessDate("activityLog");
                }
                else
                {
                    TimeSpentMetric.LogUiTimeSpent("activityLog");
                }
               }
            }
        }

        void Slide(GameObject target, float distance)
        {
            _isSliding = true;

            // A true State slides by +distance and a false one by -distance, so toggling back and
            // forth returns the target to where it began.
            distance = State ? distance : -distance;
            var location = Vector3.zero;
            if (Direction == SlideDirection.Horizontal || Direction == SlideDirection.HorizontalReverse)
            {
                location.x = distance;
            }
            else if (Direction == SlideDirection.Vertical || Direction == SlideDirection.VerticalReverse)
            {
                location.y = distance;
            }

            // The end point is the target's current local position plus the offset, so it depends
            // on where the target is when the slide starts.
            var tween = TweenPosition.Begin(target, SlideDuration, target.transform.localPosition + location);
            tween.SetOnFinished(OnTweenFinished);

            if (IsToggle)
            {
                State = !State;
            }
            // State was flipped just above, so the target and overlay are activated at once only
            // for a slide that ends in the shown state. Hiding waits for OnTweenFinished, so the
            // slide-out stays visible while it moves.
            if (State)
            {

                SlidingTarget.SetState(true);
                if (OverlayDisable != null)
                {
                    OverlayDisable.gameObject.SetState(true);
                }
            }
        }

        /// <summary>
        /// When IsToggle is false, State never changes, so every slide goes the same way, and a
        /// false State deactivates the target after each one.
        /// </summary>
        public void OnTweenFinished()
        {

            if (State == false)
            {
                SlidingTarget.SetState(false);
                if (OverlayDisable != null)
                {
                    OverlayDisable.gameObject.SetState(false);
                }
            }

            _isSliding = false;
        }
    }
}
