using LpClient.BuildingSystem;
using UnityEngine;

namespace LpClient
{
    /// <summary>
    /// For test purpose ONLY
    /// </summary>
    public class Updater : MonoBehaviour
    {
        void Update()
        {
            // Drives the manager's update each frame from a scene object.
            UnitTrainedManager.Instance.Update();
        }
    }
}
