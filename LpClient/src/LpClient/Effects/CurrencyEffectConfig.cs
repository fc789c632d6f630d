using System;
using UnityEngine;

namespace LpClient.Effects
{
    /// <summary>
    /// Per-effect settings for how many currency icons fly and how fast they appear.
    /// </summary>
    [Serializable]
    public class CurrencyEffectConfig
    {
        /// <summary>
        /// the game object of one effect to spawn
        /// </summary>
        public GameObject CollectionEffect;

        /// <summary>
        /// How many resources to get 1 icon
        /// </summary>
        public float ResourcesNeededPerIcon = 1000;

        /// <summary>
        /// Minimum frequency for spawning a new icon
        /// </summary>
        public float MinSpawnFrequency = 0.01f;

        /// <summary>
        /// Maximum frequency for spawning a new icon
        /// </summary>
        public float MaxSpawnFrequency = 0.09f;

        /// <summary>
        /// The amount of icons that gets spawned until it stops (even if the currency amount requests more)
        /// </summary>
        public int MaxIcons = 25;
    }
}
