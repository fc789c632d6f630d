/*
 * Base component that ties an injected galaxy map start subscriber to its enabled state: Subscribe
 * on OnEnable, Unsubscribe on OnDisable. Construct must be injected before OnEnable runs, or
 * Subscribe is called on a null field.
 */
using UnityEngine;
using Zenject;

namespace LpClient.GalaxyMap.GameController
{
    public abstract class AbstractSubscriber : MonoBehaviour
    {
        protected IGalaxyMapStartSubscriber GalaxyMapStartSubscriber;

        [Inject]
        public void Construct(IGalaxyMapStartSubscriber galaxyMapStartSubscriber)
        {
            GalaxyMapStartSubscriber = galaxyMapStartSubscriber;
        }

        protected virtual void OnEnable()
        {
            GalaxyMapStartSubscriber.Subscribe();
        }

        protected virtual void OnDisable()
        {
            GalaxyMapStartSubscriber.Unsubscribe();
        }
    }
}
