/*
 * Serializable wrapper that keeps a scene name in a serialized private field and exposes it
 * through the sceneName property.
 */
using UnityEngine;

namespace LpClient.Utility.UnityDataClasses
{
    [System.Serializable]
    public class UnityScene
    {
        [SerializeField]
        private string _sceneName;

        public string sceneName 
        { 
            get{ 
                return this._sceneName; 
            } 
            set{ 
              this._sceneName = value; 
            } 
        }
    }
}
