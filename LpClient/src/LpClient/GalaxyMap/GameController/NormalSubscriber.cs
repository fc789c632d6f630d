/*
 * Declares a subscriber that adds nothing to AbstractSubscriber and inherits all its behaviour.
 */
using LpClient.GalaxyMap.GameController.MapNetworkRequestHandler;
using LpClient.GalaxyMap.GameController.TutorialEventHandler;
using LpClient.GalaxyMap.Manager.MapSystem;

namespace LpClient.GalaxyMap.GameController
{
    public class NormalSubscriber : AbstractSubscriber
    {
    }
}
