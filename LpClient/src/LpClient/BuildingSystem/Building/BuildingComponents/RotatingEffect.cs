/*
 * Turns a sprite-direction component to a random direction at random intervals, so idle objects
 * look around. Its scheduling mirrors FloatingEffect: Countdown waits a random time between Conf's
 * rotating bounds, calls StartAnimating, and starts the next Countdown. This continues until
 * StopEffect stops all coroutines. The effect starts on enable if the game is not in Attack, and
 * stops when GameStatePostSwitchEvent reports a switch into Attack. Nothing here restarts it when
 * Attack ends.
 */
using System.Collections;
using Common.Constants;
using LpClient.GameEvents;
using LpClient.GameEvents.InheritedGameEvents;
using LpClient.GameState;
using UnityEngine;

namespace LpClient.BuildingSystem.Building.BuildingComponents
{
    public class RotatingEffect : AbstractEffect
    {
        /// <summary>
        /// Looked up again before each turn; if none is found, the previous one is kept.
        /// </summary>
        protected AbstractSpriteDirection SpriteDirection;

        private float MinInterval
        {
            get { return Conf.Instance.BuildingEffectConstant.MinRotatingInterval; }
        }

        private float MaxInterval
        {
            get { return Conf.Instance.BuildingEffectConstant.MaxRotatingInterval; }
        }

        private void OnEnable()
        {
            StartEffect();
            GameEvents.Events.AddListener<GameStatePostSwitchEvent>(HandleGameStatePostSwitch);
        }

        private void HandleGameStatePostSwitch(GameStatePostSwitchEvent e)
        {
            if (e.ToState == GameState.GameState.Attack)
            {
                StopEffect();
            }
        }

        private void OnDisable()
        {
            // Removes the listener added in OnEnable, so a disabled object no longer reacts to
            // state switches.
            GameEvents.Events.RemoveListener<GameStatePostSwitchEvent>(HandleGameStatePostSwitch);
            StopEffect();
        }

        private IEnumerator Countdown(float offset)
        {
            var timer = Random.Range(MinInterval, MaxInterval) + offset;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            StartAnimating();
            StartCoroutine(Countdown(0f));
            yield return null;
        }


        private void StartAnimating()
        {
            // Searches this object and its active children and uses the first match.
            var selfSpriteDirection = GetComponentsInChildren(typeof (AbstractSpriteDirection), false);
            if (selfSpriteDirection != null && selfSpriteDirection.Length > 0)
            {
                SpriteDirection = (AbstractSpriteDirection) selfSpriteDirection[0];
            }
            StartCoroutine(AnimateRotatingEffect(SpriteDirection));
        }

        private IEnumerator AnimateRotatingEffect(AbstractSpriteDirection spriteDirection)
        {
            // A random point in the unit square, normalized to length 1; the sprite component's
            // SetDirection decides which facing it maps to.
            var newDirection =
                new Vector2(Random.Range(-1f, 1f),
                            Random.Range(-1f, 1f)).normalized;

            spriteDirection.SetDirection(newDirection);
            yield return null;
        }

        protected override void StartEffect()
        {
            if (GameStateManager.Instance != null
                && GameStateManager.Instance.CurrentState() != GameState.GameState.Attack)
            {
                // A negative offset of up to MinInterval staggers the first turn across objects.
                var randomStart = Random.Range(-MinInterval, 0);
                StartCoroutine(Countdown(randomStart));
            }
        }

        protected override void StopEffect()
        {
            StopAllCoroutines();
        }
    }
}
