namespace LpClient.GameEvents.InheritedGameEvents.RelicEvents
{
    public class RelicIntroductionEndedEvent : GameEvent { }
}
