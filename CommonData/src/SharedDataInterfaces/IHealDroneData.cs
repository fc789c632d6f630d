using System;

namespace CommonData.SharedDataInterfaces
{
    /// <summary>
    /// Heal drone sent by a player.
    /// </summary>
    public interface IHealDroneData
    {
        DateTime SentTime { get; set; }

        Guid PlayerId { get; set; }
    }
}
