/*
 * Data holder pairing a unit type with a count of lost units. The parameterless constructor leaves
 * Amount at 0 and UnitType at its default value.
 */
namespace LpClient.Combat.Data
{
    using CommonData.TypeEnums;

    public class UnitCasualtyData
    {
        public int Amount;

        public UnitType UnitType;

        public UnitCasualtyData(UnitType unitType, int amount)
        {
            this.UnitType = unitType;
            this.Amount = amount;
        }

        public UnitCasualtyData()
        {
        }
    }
}
