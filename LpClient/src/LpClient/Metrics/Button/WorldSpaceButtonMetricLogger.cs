/*
 * Adds nothing to ButtonMetricLogger and only gives world-space buttons a separate component type.
 */
namespace LpClient.Metrics.Button
{
	public class WorldSpaceButtonMetricLogger : ButtonMetricLogger
	{
	}
}
