/*
 * Copies the target camera's orthographic size to the follower camera every frame.
 */
using UnityEngine;

namespace LpClient.GUI.Generic
{
	public class CameraFollowSize : MonoBehaviour {

        public Camera target;
        public Camera follower;

        void Update()
        {
            follower.orthographicSize = target.orthographicSize;
        }
    }
}
