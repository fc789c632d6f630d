/*
 * A loading displayer whose icon container can be moved to any world position through
 * SetIconPosition.
 */
using LpClient.Combat.UI;
using UnityEngine;

namespace LpClient.LoadScene
{
    public class SynchronousLoadingDisplayer : AbstractUIDisplayer
    {
        public GameObject LoadingIconContainer;

        public void SetIconPosition(Vector3 position)
        {
            LoadingIconContainer.transform.position = position;
        }
    }
}
