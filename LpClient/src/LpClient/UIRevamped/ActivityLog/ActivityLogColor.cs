/*
 * Classifies the tone of an activity log entry as positive, neutral or negative.
 */
namespace LpClient.UIRevamped.ActivityLog
{
    public enum ActivityLogColor
    {
        Positive,
        Neutral,
        Negative
    }
}
