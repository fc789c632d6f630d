/*
 * Data-free signal; listeners distinguish it only by its type.
 */
namespace LpClient.GameEvents.InheritedGameEvents.DailyTasks
{
    public class DailyTasksUpdatedEvent : GameEvent {}
}
