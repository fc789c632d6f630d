/*
 * Gives the object a uniform random scale between MinSize and MaxSize once, in Awake, the same on
 * all three axes.
 */
using System;
using UnityEngine;

namespace LpClient.Combat
{
    public class SpawnRandomSize : MonoBehaviour 
    {
        /// <summary>
        /// One shared generator, so objects created at the same moment do not get equal time-based
        /// seeds and equal sizes.
        /// </summary>
        private static readonly System.Random Rand = new System.Random();
        
        public float MinSize = 0.65f;
        public float MaxSize = 1f;

        private void Awake()
        {
            double randomVal = Rand.NextDouble();
            // Example: with the defaults and randomVal 0.5, the scale is 0.65 + 0.35 × 0.5 =
            // 0.825.
            float scale = (float) (MinSize + (MaxSize - MinSize) * randomVal);
            transform.localScale = new Vector3(scale, scale, scale);
        }

    }
}
