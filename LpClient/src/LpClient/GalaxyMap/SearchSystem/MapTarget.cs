/*
 * Record of one found target: its cluster, its area and the target id.
 */
using System;

namespace LpClient.GalaxyMap.SearchSystem
{
	public class MapTarget
	{
		public MapTarget(Guid clusterId, int areaId, Guid targetId)
		{
			ClusterId = clusterId;
			AreaId = areaId;
			TargetId = targetId;
		}

		public Guid ClusterId { get; private set; }
		public int AreaId { get; private set; }
		public Guid TargetId { get; private set; }
	}
}
