using LpClient.Utility.UnityDataClasses;
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class LoadSceneColliderClick : MonoBehaviour
    {

		/// <summary>
		/// Unity Datacontainer that holds scene information
		/// </summary>
        public UnityScene scene;

		public LoadSceneColliderClick()
		{
			
		}

        /// <summary>
        /// OnMouseDown needs a collider on this object. The scene field must be assigned.
        /// </summary>
        void OnMouseDown()
        {
			Application.LoadLevel(scene.sceneName);
        }
    }
}
