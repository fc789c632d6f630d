/*
 * Rules for relics: rarity taken from the relic type's enum name, attack state, sell value from
 * the Conf relic constants, the building type a relic type maps to, and whether a relic grants the
 * alien boost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.TypeEnums;

namespace Common.Logic
{
	public class RelicLogic
	{
		public static RelicRarityType GetRelicRarityType(RelicType relicType)
		{
			// Matches on the text of the enum name. Order is tested first, and a name containing
			// neither word is Neutral.
			if (relicType.ToString().Contains(RelicRarityType.Order.ToString()))
			{
				return RelicRarityType.Order;
			}
			if (relicType.ToString().Contains(RelicRarityType.Chaos.ToString()))
			{
				return RelicRarityType.Chaos;
			}
			return RelicRarityType.Neutral;
		}

	    public static bool IsUnderAttack(RelicCommon relic)
	    {
            var relicState = (RelicState)relic.State;
            // Defended and Secured count as under attack, while AlienOwned and NeverSecured do
            // not. Any other value throws.
            switch (relicState)
            {
                case RelicState.AlienOwned:
                case RelicState.NeverSecured:
                    return false;
                case RelicState.Defended:
                case RelicState.Secured:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static int GetRelicValue(RelicType relicType)
        {
            var relicValue = 0;
            var relicConstant = Conf.Instance.RelicConstant;
            var relicTypeConstants = relicConstant.RelicTypes.Where(relicCompensationConstant => relicType == relicCompensationConstant.RelicType);

            // If several constants share the type, the last one wins; if none match, the value
            // stays 0.
            foreach (var relicTypeConstant in relicTypeConstants)
            {
                relicValue = relicTypeConstant.AllianceCreditCompensationForSoldRelic;
            }

            return relicValue;
        }

        public static BuildingType ConvertToBuildingType(RelicType type)
        {
            // The map is rebuilt on every call. Its twelve relic types collapse onto four relic
            // building types, each fed by one Order, one Chaos and one Alien variant.
            var typeRelationDictionary = new Dictionary<RelicType, BuildingType>
            {
                {RelicType.Order_HpShield, BuildingType.RelicShield},
                {RelicType.ChaosHp_Shield, BuildingType.RelicShield},
                {RelicType.AlienHp_Shield, BuildingType.RelicShield},

                {RelicType.Order_Repair, BuildingType.RelicRepair},
                {RelicType.Chaos_Repair, BuildingType.RelicRepair},
                {RelicType.Alien_Repair, BuildingType.RelicRepair},

                {RelicType.Order_LootbootShield, BuildingType.RelicLootbootShield},
                {RelicType.ChaosLootboot_Shield,BuildingType.RelicLootbootShield},
                {RelicType.AlienLootbootShield,BuildingType.RelicLootbootShield},

                {RelicType.Order_ResourceShield, BuildingType.RelicResourceShield},
                {RelicType.Chaos_ResourceShield, BuildingType.RelicResourceShield},
                {RelicType.Alien_ResourceShield, BuildingType.RelicResourceShield}
            };

            if (typeRelationDictionary.ContainsKey(type))
            {
                return typeRelationDictionary[type];
            }

            // Any relic type not in the map throws NotFiniteNumberException.
            throw new NotFiniteNumberException("no building type found for type");
        }

        public static bool GivesAlienRelicBoost(RelicType type, RelicState state)
            {switch (type)
            {
                case RelicType.Order_HpShield:
                case RelicType.ChaosHp_Shield:
                case RelicType.AlienHp_Shield:
                    // Only the three HP shield relics give the boost, and only when the relic is
                    // not AlienOwned.
                    return state != RelicState.AlienOwned;
                default:
                    return false;
            }
        }
    }
}
