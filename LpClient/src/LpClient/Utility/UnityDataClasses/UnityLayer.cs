/*
 * Serializable layer setting whose layer property reports -1 while isEnabled is false. The stored
 * value is kept, and the setter ignores the flag.
 */
using System;
using UnityEngine;

namespace LpClient.Utility.UnityDataClasses
{
    [Serializable]
    public class UnityLayer
    {
        public bool isEnabled;
        [SerializeField]
        private int _layer;

        public int layer
        {
            get
            {
                return this.isEnabled ?
                    this._layer : -1;
            }
            set
            {
                this._layer = value;
            }
        }
    }
}
