using UnityEngine;

namespace LpClient.GameSystems 
{
	public class BeginLoadingSplash : MonoBehaviour 
	{
		public Camera ControlledCamera;
		
		void Awake () 
		{
			if(ControlledCamera == null)
			{
				ControlledCamera = GetComponent<Camera>();
			}

			// A 2560x1280 screen gives 2.0, so the size is set to 5.
			float screenRatio = (float)Screen.width / (float)Screen.height;
			
			//from a 2:1 screen ratio on, the camera is adjusted
			if(screenRatio >= 2)
			{
				ControlledCamera.orthographicSize = 5;
			}
		}
	}
}
