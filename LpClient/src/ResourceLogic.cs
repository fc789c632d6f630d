/*
 * Extension and helper methods over the four amounts of an IResourceGroup. They read or add one
 * amount chosen by a currency, loot ship or building type. They also zero or replace resources
 * that are not yet unlocked at a planet level, using LevelLimitLogic, copy groups, and compare
 * groups field by field.
 */
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using CommonData.SharedDataInterfaces;
using System.Linq;
using Common.Constants;
using Common.Logic;

public static class ResourceLogic
{
	public static int GetResource(this IResourceGroup t, CurrencyType type)
	{
		var amount = 0;
		// A null group and a type without a case both read as 0.
		if (t != null)
		{
			switch (type)
			{
				case CurrencyType.Credit:
					amount = t.Credit;
					break;
				case CurrencyType.Plastic:
					amount = t.Plastic;
					break;
				case CurrencyType.Alloy:
					amount = t.Alloy;
					break;
				case CurrencyType.Exo:
					amount = t.Exo;
					break;
			}
		}
		return amount;
	}

	public static int GetResource(this IResourceGroup t, LootShipType type)
	{
		var amount = 0;
		if (t != null)
		{
			switch (type)
			{
				// Loot ship types read the same four fields as the matching currency types.
				case LootShipType.Credit:
					amount = t.Credit;
					break;
				case LootShipType.Plastic:
					amount = t.Plastic;
					break;
				case LootShipType.Alloy:
					amount = t.Alloy;
					break;
				case LootShipType.Exo:
					amount = t.Exo;
					break;
			}
		}
		return amount;
	}

    /// <summary>
    /// Storage, protected buildings and collectors of the same resource read the same field.
    /// </summary>
    public static int GetResource(this IResourceGroup t, BuildingType type)
    {
        // Building types other than the listed storage, collector and protected ones read as 0, as
        // does a null group.
        var amount = 0;
        if (t != null)
        {
            switch (type)
            {
                case BuildingType.StorageCredit:
                case BuildingType.CreditCollector:
                    amount = t.Credit;
                    break;
                case BuildingType.StoragePlastic:
                case BuildingType.PlasticCollector:
                    amount = t.Plastic;
                    break;
                case BuildingType.StorageAlloy:
                case BuildingType.AlloyCollector:
                    amount = t.Alloy;
                    break;
                case BuildingType.StorageExo:
                case BuildingType.ExoCollector:
                    amount = t.Exo;
                    break;

                case BuildingType.ProtectedCredit:
                    amount = t.Credit;
                    break;
                case BuildingType.ProtectedPlastic:
                    amount = t.Plastic;
                    break;
                case BuildingType.ProtectedAlloy:
                    amount = t.Alloy;
                    break;
                case BuildingType.ProtectedExo:
                    amount = t.Exo;
                    break;
            }
        }
        return amount;
    }

	public static void GainResource(this IResourceGroup t, CurrencyType type, int amount)
	{
		// Adds to the selected field in place, and a negative amount subtracts. A null group or an
		// unlisted type does nothing.
		if (t != null)
		{
			switch (type)
			{
				case CurrencyType.Credit:
					t.Credit += amount;
					break;
				case CurrencyType.Plastic:
					t.Plastic += amount;
					break;
				case CurrencyType.Alloy:
					t.Alloy += amount;
					break;
				case CurrencyType.Exo:
					t.Exo += amount;
					break;
			}
		}
	}

	public static void GainResource(this IResourceGroup t, LootShipType type, int amount)
	{
		if (t != null)
		{
			switch (type)
			{
				case LootShipType.Credit:
					t.Credit += amount;
					break;
				case LootShipType.Plastic:
					t.Plastic += amount;
					break;
				case LootShipType.Alloy:
					t.Alloy += amount;
					break;
				case LootShipType.Exo:
					t.Exo += amount;
					break;
			}
		}
	}

	public static IResourceGroup RemoveLockedResources(IResourceGroup resourceGroup, int planetLevel)
	{
		// Each field is zeroed when the planet level is below that resource's unlock level. The
		// group passed in is itself changed and then returned.
		if (planetLevel < LevelLimitLogic.SolveResourceUnlockLevel(LootShipType.Credit))
		{
			resourceGroup.Credit = 0;
		}

		if (planetLevel < LevelLimitLogic.SolveResourceUnlockLevel(LootShipType.Plastic))
		{
			resourceGroup.Plastic = 0;
		}

		if (planetLevel < LevelLimitLogic.SolveResourceUnlockLevel(LootShipType.Alloy))
		{
			resourceGroup.Alloy = 0;
		}

		if (planetLevel < LevelLimitLogic.SolveResourceUnlockLevel(LootShipType.Exo))
		{
			resourceGroup.Exo = 0;
		}

		return resourceGroup;
	}

	public static RewardType? ReplaceLockedResources(RewardTypeConstant[] chances, RewardType rewardType, int planetLevel)
	{
		RewardType? result = rewardType;
		if (planetLevel < LevelLimitLogic.SolveResourceUnlockLevel(rewardType))
		{
			// When the requested reward is locked, the first chance in array order whose reward
			// type is unlocked replaces it. If none is unlocked, the result is null, and an
			// unlocked reward is returned as given.
			var validChance = chances.FirstOrDefault(s => planetLevel >= LevelLimitLogic.SolveResourceUnlockLevel(s.RewardType));

			if (validChance != null)
			{
				result = validChance.RewardType;
			}
			else
			{
				result = null;
			}
		}
		return result;
	}

    public static IResourceGroup GetCopy(this IResourceGroup resourceGroup)
    {
        // Whatever the source's concrete type, the copy is a new ResourceGroupCommon holding the
        // four amounts, so changing it leaves the source alone.
        IResourceGroup copy = new ResourceGroupCommon();

        if(resourceGroup is ResourceGroupCommon) copy = new ResourceGroupCommon();
        else if (resourceGroup is ResourceGroupConstant) copy = new ResourceGroupCommon();
        
        copy.Credit = resourceGroup.Credit;
        copy.Plastic = resourceGroup.Plastic;
        copy.Alloy = resourceGroup.Alloy;
        copy.Exo = resourceGroup.Exo;

        return copy;
    }

	public static bool Encompass(this IResourceGroup resourceGroup1, IResourceGroup resourceGroup2)
	{
		// True only when the first group has at least as much of each of the four amounts, so
		// equal groups encompass each other.
		return resourceGroup1.Credit >= resourceGroup2.Credit
			&& resourceGroup1.Plastic >= resourceGroup2.Plastic
			&& resourceGroup1.Alloy >= resourceGroup2.Alloy
			&& resourceGroup1.Exo >= resourceGroup2.Exo;
	}
}
