/*
 * Animates a character popup. On Start it raises the widget's bottom anchor along VelocityCurve to
 * the TargetBottomAnchor set by Character.SetCharacterOffset. While enabled, it fades the
 * renderer's material alpha out when a relic introduction starts and back in when it ends.
 */
using System;
using System.Collections;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents.RelicEvents;
using UnityEngine;

namespace LpClient.Tutorial.PopupSystem
{

    public class CharacterPopup : MonoBehaviour
    {
        public AnimationCurve VelocityCurve;
        public UIButton Next;
        public UILabel Message;
        public Transform BackgroundOverlay;
        public Renderer Renderer;

        [NonSerialized]
        public int TargetBottomAnchor;

        private UIWidget _characterWidget;
        private const float MapInfoFadeInSpeed = 0.01f;

        /// <summary>
        /// These listeners are paired with removals in OnDisable, so a disabled or destroyed popup
        /// stops reacting to relic events.
        /// </summary>
        private void OnEnable()
        {
            Events.AddListener<RelicIntroductionStartedEvent>(HandleRelicIntroStartEvent);
            Events.AddListener<RelicIntroductionEndedEvent>(HandleRelicIntroEndEvent);
        }

        private void OnDisable()
        {
            Events.RemoveListener<RelicIntroductionStartedEvent>(HandleRelicIntroStartEvent);
            Events.RemoveListener<RelicIntroductionEndedEvent>(HandleRelicIntroEndEvent);
        }

        private void HandleRelicIntroStartEvent(RelicIntroductionStartedEvent e)
        {
            StartCoroutine(ToggleCharacterGraphics(false));
        }

        private void HandleRelicIntroEndEvent(RelicIntroductionEndedEvent e)
        {
            StartCoroutine(ToggleCharacterGraphics(true));
        }

        private IEnumerator ToggleCharacterGraphics(bool isActive)
        {
            var characterColor = GetCharacterColor();

            // Returns at once when alpha is already at the target, within 0.000001.
            if (isActive && Mathf.Abs(characterColor.a - 1f) < 0.000001f)
            {
                yield break;
            }
            if (!isActive && characterColor.a < 0.000001f)
            {
                yield break;
            }

            // Alpha ramps by 0.08 per frame from the full start or end value, not from the current
            // alpha. After 12 frames the progress is 0.96, still below 1, so a fade takes 13
            // frames.
            var progress = 0f;
            while (progress < 1f)
            {
                progress += 0.08f;
                var alpha = isActive ? progress : 1f - progress;
                var newCharacterColor = new Color(characterColor.r, characterColor.g, characterColor.b, alpha);
                SetCharacterColor(newCharacterColor);
                yield return null;
            }
        }

        private void Start()
        {
            _characterWidget = gameObject.GetComponent<UIWidget>();
            StartCoroutine(RaiseCharacterUp());
        }

        private IEnumerator RaiseCharacterUp()
        {
            float time = 0;
            var originalBottomAnchor = _characterWidget.bottomAnchor.absolute;
            // The loop ends only when the anchor reaches the target. Mathf.Lerp clamps its factor
            // to 0..1, so the curve must reach 1 for the loop to stop. The starting value is the
            // bottom that SetCharacterOffset wrote before Start ran.
            while (_characterWidget.bottomAnchor.absolute < TargetBottomAnchor)
            {
                time += Time.deltaTime;
                var process = VelocityCurve.Evaluate(time);
                _characterWidget.bottomAnchor.absolute =
                    (int) Mathf.Lerp(originalBottomAnchor, TargetBottomAnchor, process);
                yield return null;
            }
        }

        private Color GetCharacterColor()
        {
            return Renderer.material.GetColor("_Color");
        }

        private void SetCharacterColor(Color newColor)
        {
            Renderer.material.SetColor("_Color", newColor);
        }
    }
}
