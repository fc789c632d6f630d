// Stand-in for Zenject's SceneContext: the scene component that gives its installers one container
// and runs their InstallBindings. Zenject does this at Awake with an early execution order; here it
// runs at Start, before the first Update, once the installer list set on the component is in place.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        private void Start()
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
