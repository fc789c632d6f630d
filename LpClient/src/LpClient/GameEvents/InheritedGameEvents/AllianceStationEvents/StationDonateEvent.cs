/*
 * Describes a donation to a station: material spent, gems, material cost, currency, use type,
 * station type and level, with a callback that reports success. MaterialCost, StationType and
 * Level are fixed by the constructor; the other members can be reassigned.
 */
using System;
using CommonData.TypeEnums;

namespace LpClient.GameEvents.InheritedGameEvents.AllianceStationEvents
{
    public class StationDonateEvent : GameEvent
    {
        public int MaterialCost { get; private set; }
        public int SpentMaterialAmount { get; set; }
        public int GemAmount { get; set; }
        public Action<bool> CallBack { get; set; }
        public Guid StationId { get; set; }
        public CurrencyType Type { get; set; }
        public ResourceUseType UseType { get; set; }
        public AllianceStationType StationType { get; private set; }
        public int Level { get; private set; }

        public StationDonateEvent(Guid stationId, int spentMaterialAmount, int gemAmount, int materialCost,
            CurrencyType type, ResourceUseType useType, AllianceStationType stationType, int level, Action<bool> callBack)
        {
            StationId = stationId;
            SpentMaterialAmount = spentMaterialAmount;
            GemAmount = gemAmount;
            MaterialCost = materialCost;
            Type = type;
            UseType = useType;
            CallBack = callBack;
            StationType = stationType;
            Level = level;
        }
    }
}
