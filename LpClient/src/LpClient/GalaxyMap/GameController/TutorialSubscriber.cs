/*
 * Declares the tutorial subscriber, which likewise takes all its behaviour from
 * AbstractSubscriber.
 */
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GalaxyMap.GameController.TutorialEventHandler;
using LpClient.GalaxyMap.Manager.MapSystem;

namespace LpClient.GalaxyMap.GameController
{
    public class TutorialSubscriber : AbstractSubscriber
    {
    }
}
