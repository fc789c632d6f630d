/*
 * Stores the loading-complete handler in a public field that callers can invoke or replace.
 */
using System;

namespace LpClient.GameEvents.InheritedGameEvents.SceneEvents
{
    public class SceneStartEvent : NetworkHandlingEvent
    {
        public Action EventLoadingComplete;

        public SceneStartEvent(Action loadingCompleteHandler)
        {
            EventLoadingComplete = loadingCompleteHandler;
        }
    }
}
