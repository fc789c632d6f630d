/*
 * Capture contract extended with where the capture took place: cluster, area and slot.
 */
using System;

namespace CommonData.SharedDataInterfaces
{
    public interface IBotsCapturedData : ICapturedData
    {
        Guid CapturedClusterId { get; set; }

        int CapturedAreaId { get; set; }

        int CapturedSlot { get; set; }
    }
}
