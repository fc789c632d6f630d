/*
 * Serializable tag setting, enabled by default, whose tag property returns null while isEnabled is
 * false. The stored value survives, and the setter ignores the flag.
 */
using System;
using UnityEngine;

namespace LpClient.Utility.UnityDataClasses
{
    [Serializable]
    public class UnityTag
    {
        [SerializeField]
        private string _tag;

        public bool isEnabled = true;

        public string tag
        {
            get
            {
                return this.isEnabled ?
                    this._tag : null;
            }
            set
            {
                this._tag = value;
            }
        }
    }
}
