/*
 * Raises alliance membership changes with an action and a related Guid.
 */
using System;

namespace LpClient.GalaxyMap.GameController.EventHandler
{
    public interface IMapAllianceStatusHandler
    {
        event Action<AllianceStatusAction, Guid> OnAllianceStatusAction;
    }
}
