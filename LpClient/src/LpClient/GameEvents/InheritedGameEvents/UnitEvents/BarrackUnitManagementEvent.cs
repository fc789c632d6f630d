/*
 * Base class for unit requests; subclass constructors assign the shared CallBack field.
 */
using System;

namespace LpClient.GameEvents.InheritedGameEvents.UnitEvents
{
    public class BarrackUnitManagementEvent : NetworkHandlingEvent
    {
        public Action<bool> CallBack;
    }
}
