/*
 * Contract for objects that receive periodic updates carrying an elapsed TimeSpan.
 */
using System;

namespace BestHTTP.Extensions
{
	public interface IHeartbeat
	{
		void OnHeartbeatUpdate(TimeSpan dif);
	}
}
