/*
 * Ways a player's alliance membership can change, including being kicked.
 */
namespace LpClient.GalaxyMap.GameController.EventHandler
{
    public enum AllianceStatusAction
    {
        Join,
        Create,
        Leave,
        Kicked
    }
}
