/*
 * Per-squad debug record of how many units of each type a squad holds and at what level, persisted
 * through PersistentData. Counts and levels live in two dictionaries keyed by UnitType;
 * GetFillingAmount and GetTotalCount sum over the counts, and Save and Load map each entry to a
 * key built from a fixed prefix, the squad number, the type's enum name and a suffix.
 */
using System;
using System.Collections.Generic;
using Common.Constants;
using CommonData.TypeEnums;
using LpClient.Utility.Generic;

namespace LpClient.Combat.DebugAndTest
{
    public class SquadDebugData
    {
        /// <summary>
        /// Changing this prefix, a squad number or a UnitType name changes the keys, so values
        /// saved earlier are no longer found.
        /// </summary>
        private static string PersistenceKey = "ChooseUnitUIPersistenceKey";

        public int SquadNumber;

        public Guid BuildingId;

        private readonly Dictionary<UnitType, int> _squadUnits = new Dictionary<UnitType, int>();
        private readonly Dictionary<UnitType, int> _squadUnitLevels = new Dictionary<UnitType, int>();

        public SquadDebugData(int squadNumber)
        {
            SquadNumber = squadNumber;
            // A new id on each construction; it is neither saved nor loaded.
            BuildingId = Guid.NewGuid();
        }

        public Dictionary<UnitType, int> SquadUnits
        {
            get { return _squadUnits; }
        }

        public int GetTypeCount(UnitType type)
        {
            if (_squadUnits.ContainsKey(type))
            {
                return _squadUnits[type];
            }

            return 0;
        }

        public void SetTypeCount(UnitType type, int count)
        {
            if (_squadUnits.ContainsKey(type))
            {
                _squadUnits[type] = count;
            }
            else
            {
                _squadUnits.Add(type, count);
            }
        }

        public int GetFillingAmount()
        {
            var fillingAmount = 0;
            foreach (var units in _squadUnits)
            {
                var unitConstant = Conf.Instance.GetUnitConstant(units.Key);
                // For example, 3 units with SlotFillAmount 2 plus 1 unit with SlotFillAmount 4
                // give 10.
                fillingAmount += unitConstant.SlotFillAmount * units.Value;
            }

            return fillingAmount;
        }

        public int GetTotalCount()
        {
            var totalCount = 0;
            foreach (var units in _squadUnits)
            {
                totalCount += units.Value;
            }

            return totalCount;
        }

        public void SetUnitTypeLevel(UnitType type, int level)
        {
            if (_squadUnitLevels.ContainsKey(type))
            {
                _squadUnitLevels[type] = level;
            }
            else
            {
                _squadUnitLevels.Add(type, level);
            }
        }

        public int GetUnitTypeLevel(UnitType type)
        {
            if (_squadUnitLevels.ContainsKey(type))
            {
                return _squadUnitLevels[type];
            }

            // Types never given a level report 1; after Load the six loaded types always have an
            // entry, so this default only reaches other types.
            return 1;
        }

        public void Save()
        {
            foreach (var unit in SquadUnits)
            {
                // Concatenating the enum yields its name: squad 2 with AlloySpitter writes key
                // ChooseUnitUIPersistenceKey2AlloySpitterUnitCount.
                PersistentData.SaveData(PersistenceKey + SquadNumber + unit.Key + "UnitCount", unit.Value);
            }

            foreach (var unitLevel in _squadUnitLevels)
            {
                PersistentData.SaveData(PersistenceKey + SquadNumber + unitLevel.Key + "UnitLevel", unitLevel.Value);
            }
        }

        public void Load()
        {
            // Only these six types are read back; counts or levels saved for any other type remain
            // in storage but are not restored.
            var unitTypes = new[]
            {
                UnitType.AlloySpitter,
                UnitType.EliteAlloySpitter,
                UnitType.AssaultGroundtrooper,
                UnitType.EliteAssaultGroundtrooper,
                UnitType.PlasticTwister,
                UnitType.ElitePlasticTwister
            };

            foreach (var unitType in unitTypes)
            {
                SetTypeCount(unitType, PersistentData.LoadData<int>(PersistenceKey + SquadNumber + unitType + "UnitCount"));
                SetUnitTypeLevel(unitType, PersistentData.LoadData<int>(PersistenceKey + SquadNumber + unitType + "UnitLevel"));
            }
        }
    }
}
