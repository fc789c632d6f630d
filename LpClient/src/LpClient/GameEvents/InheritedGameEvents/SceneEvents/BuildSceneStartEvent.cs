/*
 * Passes its loading-complete handler straight to SceneStartEvent and adds nothing else.
 */
using System;

namespace LpClient.GameEvents.InheritedGameEvents.SceneEvents
{
    public class BuildSceneStartEvent : SceneStartEvent
    {
        public BuildSceneStartEvent(Action loadingCompleteHandler) : base(loadingCompleteHandler) {}
    }
}
