/*
 * Scene component that hands the inspector-assigned camera and object container to
 * MapManager.Instance and then asks it to initialize its access objects. MapManager.Instance must
 * already exist when this runs.
 */
using Common.Configurations;
using Common.Constants;
using Common.Logic;
using LpClient.GalaxyMap.Manager.MapSystem.Access;
using LpClient.GalaxyMap.Manager.MapSystem.Handler;
using LpClient.GalaxyMap.Manager.MapSystem.MapCamera;
using LpClient.GalaxyMap.Manager.MapSystem.Repository;
using LpClient.GalaxyMap.Manager.MapSystem.Repository.Extension;
using UnityEngine;

namespace LpClient.GalaxyMap.Manager.MapSystem.Access
{
    public class MapAccessInitializer : MonoBehaviour
    {
        public Camera MapCamera;
        public Transform ObjectContainer;
        public bool DoNotInitOnAwake=false;

        private void Awake()
        {
            // With DoNotInitOnAwake set, nothing runs here and the object is kept, so
            // InitMapAccess must be called explicitly.
            if (DoNotInitOnAwake)
            {
                return;
            }
            InitMapAccess();
            // Destroy removes the whole GameObject after the current frame, including any other
            // components on it.
            Destroy(gameObject);
        }

        public void InitMapAccess()
        {
            // Camera and container are set before InitializeAccess so both are in place when it
            // runs.
            MapManager.Instance.SetCamera(MapCamera);
            MapManager.Instance.SetObjectContainer(ObjectContainer);
            MapManager.Instance.InitializeAccess();
        }
    }
}
