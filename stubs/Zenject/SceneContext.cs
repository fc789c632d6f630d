// Stand-in for Zenject's SceneContext: the scene component that gives its installers one container
// and runs their InstallBindings at Awake, as Zenject does with its early execution order: the scene
// sets the installer list while the object is inactive, and the install runs before the scene's
// other objects are enabled.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer();
            foreach (var installer in Installers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }
        }
    }
}
