/*
 * Loads the scene named by levelName whenever OnClick is called, for example by an NGUI click
 * message.
 */
using UnityEngine;

namespace LpClient.GUI.Generic
{
    public class LoadLevelClick : MonoBehaviour
    {
        public string levelName;
        
        public LoadLevelClick()
		{
			
		}

        public void OnClick()
        {
            Application.LoadLevel(levelName);
        }
    }
}
