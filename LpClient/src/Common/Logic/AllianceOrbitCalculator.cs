/*
 * Maps an alliance's galaxy slot numbers onto orbits and checks an alliance's area against the
 * per-level limits held in the shared alliance configuration. Slots below MaxRelic form orbit 0,
 * the relic orbit. Each later run of MaxSlotsInNormalOrbit slots forms one normal orbit, numbered
 * from 1. The area is passed as a dictionary from slot byte to galaxy object, and slot 254 holds a
 * single overflow relic when the relic slots are full. The counting, validity and free-slot
 * methods all share this slot arithmetic, so changing it in one place means changing it in all of
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using SubServerCommon;
using IxneBex.Logging.Common;

namespace Common.Logic
{
	public class AllianceOrbitCalculator
	{
		private static AllianceConstant AllianceConstant { get { return Conf.Instance.AllianceConstant; } }

		/// <summary>
		/// Satelite count in normal orbit = MaxPlayerPerOrbit + MaxStationPerOrbit
		/// </summary>
		public static int MaxSlotsInNormalOrbit
		{
			get { return AllianceConstant.MaxStationPerOrbit + AllianceConstant.MaxPlayerPerOrbit; }
		}

		public static bool IsMaxAllianceLevelReached(int allianceLevel)
		{
			// An alliance level at or above the relic station's MaxUpgradeLevel counts as maxed.
			if (allianceLevel < Conf.Instance.GetStationConstant(AllianceStationType.Relic).MaxUpgradeLevel)
			{
				return false;
			}

			return true;
		}

		public static int GetRelicSlotCount(int allianceLevel)
		{
			// The per-level tables are indexed directly, so the level must be within the table's
			// range.
			return AllianceConstant.RelicSlots[allianceLevel];
		}

		public static int GetOrbitCount(int allianceLevel)
		{
			return Conf.Instance.AllianceConstant.Orbits[allianceLevel];
		}

		public static int GetOrbitIndex(int galaxySlotNumber)
		{
			// For example, with MaxRelic 5 and 2 stations plus 4 players per orbit: slot 3 is
			// orbit 0, slot 5 is 1 + 0/6 = orbit 1, and slot 12 is 1 + 7/6 = orbit 2.
			int orbitIndex = (galaxySlotNumber < AllianceConstant.MaxRelic) ?
							0 //This mean relic orbit
							: 1 + ((galaxySlotNumber - AllianceConstant.MaxRelic) / MaxSlotsInNormalOrbit); //This means normal orbits indexed from 1

			return orbitIndex;
		}

		public static int[] SlotsOnSameOrbit(int galaxySlotNumber)
		{
			// The scan runs upward from slot 0 and stops at the first slot past the target orbit.
			// This works because orbit index never decreases as the slot number grows. With the
			// example numbers, slot 12 yields slots 11 to 16.
			List<int> slots = new List<int>();
			var orbit = GetOrbitIndex(galaxySlotNumber);
			int slotIndex = 0;
			var slotOrbit = GetOrbitIndex(slotIndex);
			while (slotOrbit <= orbit)
			{
				if (slotOrbit == orbit)
				{
					slots.Add(slotIndex);
				}

				slotIndex++;
				slotOrbit = GetOrbitIndex(slotIndex);
			}

			return slots.ToArray();
		}

		/// <summary>
		/// This check that player and station are on same orbit.
		/// </summary>
		public static bool CheckThatPlayerAndStationOnSameOrbit(IAllianceStationData allianceStationEntity, IPlayerData playerEntity)
		{
			int playerOrbit = GetOrbitIndex(playerEntity.GalaxySlotNumber);
			int stationOrbit = GetOrbitIndex(allianceStationEntity.GalaxySlotNumber);

			return playerOrbit == stationOrbit;
		}

		public static bool CheckThatNoRingChanginAfterLastGathering(IAllianceStationData allianceStationEntity, IBuildingData buildingEntity, IPlayerData playerEntity)
		{
			// Both checks pass only when the last gathering happened at or after the most recent
			// ring change of both the player and the station.
			bool playerRingSame = buildingEntity.LastGatheredTimeStamp >= playerEntity.LastRingChangedTime;
			bool stationRingSame = buildingEntity.LastGatheredTimeStamp >= allianceStationEntity.LastRingChangedTime;

			return playerRingSame && stationRingSame;
		}

		public static bool CheckThatAreaIsValid(Dictionary<byte, NewGalaxyObjectCommon> allianceGalaxyObjects, int allianceLevel, byte[] modifiedSlots)
		{
			// The per-orbit check runs only when the whole-alliance totals are within limits.
			return CheckThatLimitsAreValid(allianceGalaxyObjects, allianceLevel)
				&& CheckThatOrbitsAreValid(allianceGalaxyObjects, allianceLevel, modifiedSlots);
		}

		public static bool CheckThatLimitsAreValid(Dictionary<byte, NewGalaxyObjectCommon> allianceGalaxyObjects, int allianceLevel)
		{
			int totalPlayers;
			int totalStations;
			int totalRelics;
			int totalOverflowRelics;

			GetAllianceObjectsCountByType(allianceGalaxyObjects, allianceLevel, out totalPlayers, out totalStations, out totalRelics, out totalOverflowRelics);

			// More than one object in the overflow slot 254 is treated as invalid, as is any total
			// above the per-level slot tables.
			if (totalPlayers > AllianceConstant.PlayerSlots[allianceLevel] ||
				totalStations > AllianceConstant.StationSlots[allianceLevel] ||
				totalRelics > AllianceConstant.RelicSlots[allianceLevel] ||
				totalOverflowRelics > 1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Function to assist in calculating how much of which galaxy object type alliance has.
		/// </summary>
		public static void GetAllianceObjectsCountByType(Dictionary<byte, NewGalaxyObjectCommon> allianceGalaxyObjects, int allianceLevel, out int totalPlayers, out int totalStations, out int totalRelics, out int totalOverflowRelics)
		{
			totalPlayers = 0;
			totalStations = 0;
			totalRelics = 0;
			totalOverflowRelics = 0;

			// Stations whose subtype is Relic are counted in none of the totals. A Relic object
			// counts as overflow only when it sits in slot 254. Other object types are ignored.
			foreach (var kvp in allianceGalaxyObjects)
			{
				GalaxyObjectType type = (GalaxyObjectType)kvp.Value.Type;

				switch (type)
				{
					case GalaxyObjectType.Player:
						totalPlayers++;
						break;
					case GalaxyObjectType.Station:
						if (kvp.Value.SubType == (byte)AllianceStationType.Relic)
						{
							break;
						}
						totalStations++;
						break;
					case GalaxyObjectType.Relic:
						if (kvp.Key != 254)
						{
							totalRelics++;
						}
						else
						{
							totalOverflowRelics++;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Check if alliance player slots are full.
		/// </summary>
		public static bool IsAlliancePlayerSlotsFull(Dictionary<byte, NewGalaxyObjectCommon> allianceGalaxyObjects)
		{
			// The alliance's level is read from the object at the alliance-position slot; the
			// dictionary indexer throws if that slot is absent.
			NewGalaxyObjectCommon mapObject = allianceGalaxyObjects[(byte)SpecialSlotIndex.AlliancePosition];
			int allianceLevel = mapObject.Level;

			int totalPlayers;
			int totalStations;
			int totalRelics;
			int totalOverflowRelics;

			GetAllianceObjectsCountByType(allianceGalaxyObjects, allianceLevel, out totalPlayers, out totalStations, out totalRelics, out totalOverflowRelics);

			return totalPlayers >= AllianceConstant.PlayerSlots[allianceLevel];
		}

		public static bool IsRelicSlot(int slot)
		{
			return slot < AllianceConstant.MaxRelic;
		}

		public static bool CheckThatOrbitsAreValid(Dictionary<byte, NewGalaxyObjectCommon> allianceGalaxyObjects, int allianceLevel, byte[] modifiedSlots)
		{
			// Each modified slot causes the whole orbit containing it to be recounted, so one bad
			// orbit fails the check regardless of which of its slots changed.
			for (int i = 0; i < modifiedSlots.Length; i++)
			{
				byte slot = modifiedSlots[i];
				int orbit = GetOrbitIndex(slot);
				int maxRelics, maxStations, maxPlayers, maxTotal;

				byte startSlot, endSlot;
				if (orbit == 0)
				{
					// The relic orbit's range follows the level's relic slot count, not MaxRelic,
					// so relic slots beyond the level's allowance are not counted here. Any player
					// or non-relic station found in this range fails the check, because both
					// maxima are 0.
					maxRelics = GetRelicSlotCount(allianceLevel);
					maxStations = 0;
					maxPlayers = 0;
					maxTotal = maxRelics;

					startSlot = 0; //Min relic slot
					endSlot = (byte)maxRelics; //Max relic slot
				}
				else
				{
					maxRelics = 0;
					maxStations = AllianceConstant.MaxStationPerOrbit;
					maxPlayers = AllianceConstant.MaxPlayerPerOrbit;
					maxTotal = MaxSlotsInNormalOrbit;

					// Normal orbits start after the MaxRelic relic slots; with the example
					// numbers, orbit 2 covers slots 11 to 16.
					startSlot = (byte)(AllianceConstant.MaxRelic + (orbit - 1) * maxTotal); //Min slot of the orbit
					endSlot = (byte)(startSlot + maxTotal); //Max slot of the orbit
				}

				int totalRelics = 0;
				int totalPlayers = 0;
				int totalStations = 0;
				for (byte slotIndex = startSlot; slotIndex < endSlot; slotIndex++)
				{
					if (!allianceGalaxyObjects.ContainsKey(slotIndex))
					{
						continue;
					}

					switch ((GalaxyObjectType)allianceGalaxyObjects[slotIndex].Type)
					{
						case GalaxyObjectType.Station:
							if (allianceGalaxyObjects[slotIndex].SubType == (byte)AllianceStationType.Relic)
							{
								break;
							}
							totalStations++;
							break;
						case GalaxyObjectType.Player:
							totalPlayers++;
							break;
						case GalaxyObjectType.Relic:
							totalRelics++;
							break;
					}
				}

				if (totalStations > maxStations
					|| totalPlayers > maxPlayers
					|| totalRelics > maxRelics
					|| (totalStations + totalPlayers + totalRelics) > maxTotal)
				{
					return false;
				}
			}

			return true;
		}

		public static byte FindFirstFreeSlot(Dictionary<byte, NewGalaxyObjectCommon> allianceGalaxyObjects, int allianceLevel, GalaxyObjectType objectToAddType)
		{
			// Orbits[level] includes the relic orbit. The loop below therefore walks only the
			// normal orbits, with orbitIndex 0 meaning orbit 1. For example, Orbits[level] = 3
			// searches orbits 1 and 2.
			int orbits = AllianceConstant.Orbits[allianceLevel];

			//This is to exclude relic orbit
			orbits = orbits - 1;

			int totalObjectsOnOrbit = AllianceConstant.MaxPlayerPerOrbit + AllianceConstant.MaxStationPerOrbit;

			for (int orbitIndex = 0; orbitIndex < orbits; orbitIndex++)
			{
				int totalPlayers = 0;
				int totalStations = 0;

				byte startingSlot = (byte)(AllianceConstant.MaxRelic + (orbitIndex * totalObjectsOnOrbit));
				byte endingSlot = (byte)(startingSlot + totalObjectsOnOrbit);

				List<byte> freeSlots = new List<byte>();
				for (byte slotIndex = startingSlot; slotIndex < endingSlot; slotIndex++)
				{
					if (allianceGalaxyObjects.ContainsKey(slotIndex))
					{
						// Unlike the validity checks, every Station-type object is counted here
						// whatever its subtype.
						if (allianceGalaxyObjects[slotIndex].Type == (byte)GalaxyObjectType.Station)
						{
							totalStations++;
						}
						else if (allianceGalaxyObjects[slotIndex].Type == (byte)GalaxyObjectType.Player)
						{
							totalPlayers++;
						}
					}
					else
					{
						freeSlots.Add(slotIndex);
					}
				}

				// The lowest-numbered empty slot of the first orbit that still has room for the
				// requested type is returned. Types other than Station and Player never match, so
				// they always end in the exception.
				if (objectToAddType == GalaxyObjectType.Station)
				{
					if (totalStations < AllianceConstant.MaxStationPerOrbit
						&& freeSlots.Any())
					{
						return freeSlots.First();
					}
				}
				else if (objectToAddType == GalaxyObjectType.Player)
				{
					if (totalPlayers < AllianceConstant.MaxPlayerPerOrbit
						&& freeSlots.Any())
					{
						return freeSlots.First();
					}
				}
			}

			throw new InvalidOperationException("No free slot found for " + objectToAddType);
		}

		public static byte GetRelicSlot(Dictionary<byte, NewGalaxyObjectCommon> galaxyObjects, Guid relicId, int allianceLevel)
		{
			byte? freeSlot = null;

			// With no match, FirstOrDefault on the dictionary yields a default pair whose Value is
			// null, which sends the relic down the search path.
			var matchingArea = galaxyObjects.FirstOrDefault(g => g.Value.TargetId == relicId);

			// A relic already in a numbered slot keeps it. A relic that is new, or parked in
			// overflow slot 254, gets the lowest free relic slot allowed at this level, or 254
			// again if every relic slot is taken.
			if (matchingArea.Value == null || matchingArea.Key == 254)
			{

				int relicSlotCount = GetRelicSlotCount(allianceLevel);

				for (byte slot = 0; slot < relicSlotCount; slot++)
				{
					if (galaxyObjects.ContainsKey(slot) == false)
					{
						freeSlot = slot;
						break;
					}
				}

				if (freeSlot == null)
				{
					freeSlot = 254;
				}

			}
			else
			{
				return matchingArea.Key;
			}

			if (freeSlot == null)
			{
				throw new InvalidOperationException("Could not find galaxy slot from area for relic");
			}

			return freeSlot.Value;
		}
	}
}
