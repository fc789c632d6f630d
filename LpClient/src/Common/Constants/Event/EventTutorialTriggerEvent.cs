/*
 * Tutorial trigger events; SecondAttackStart is the only member, with value 0.
 */
namespace Common.Constants.Event
{
    public enum EventTutorialTriggerEvent
    {
        SecondAttackStart = 0
    }
}
