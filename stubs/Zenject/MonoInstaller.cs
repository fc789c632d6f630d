// Stand-in for Zenject's MonoInstaller: a scene component whose InstallBindings fills the
// container that SceneContext hands it.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        DiContainer _container;

        public DiContainer Container
        {
            get { return _container ?? (_container = new DiContainer()); }
            set { _container = value; }
        }

        public abstract void InstallBindings();
    }
}
