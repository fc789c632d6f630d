namespace LpClient.GameEvents.InheritedGameEvents.RelicEvents
{
    public class RelicIntroductionStartedEvent : GameEvent { }
}
