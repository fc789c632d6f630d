/*
 * Stores which relics the player has seen as one string of GUIDs, each followed by a delimiter,
 * under a single PersistentData key. Marking one relic prunes the list and then appends; marking
 * all replaces the list; clearing stores an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LpClient.GameEvents;
using LpClient.Utility.Generic;

namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.RelicIntroduction
{
	public class RelicIntroductionStatusLogic
	{
		private const string SeenRelicKey = "SeenRelic";
		private const string Delimiter = "|";

		public static void ClearSeenRelic () {
			PersistentData.SaveData(SeenRelicKey, string.Empty);
		}

		public static bool IsRelicSeen (Guid targetId) {
			string allSeenRelics = PersistentData.LoadData<string>(SeenRelicKey);
			if (string.IsNullOrEmpty(allSeenRelics)) {
				return false;
			}

			// A plain substring test on the whole string; a missing or empty value means unseen.
			if (allSeenRelics.Contains(targetId.ToString())) {
				return true;
			}

			return false;
		}

		public static void MarkRelicAsSeen (Guid relicId) {
			// Pruning runs before the append, so the relic being marked cannot be removed by it.
			CleanUpLocalStorage();

			string allSeenRelics = PersistentData.LoadData<string>(SeenRelicKey);
			if (string.IsNullOrEmpty(allSeenRelics)) {
				allSeenRelics = string.Empty;
			}

			PersistentData.SaveData(SeenRelicKey, allSeenRelics + relicId + Delimiter);
		}

		public static void MarkAllRelicsAsSeen (List<Guid> relicIds) {
			StringBuilder sb = new StringBuilder();
			foreach (Guid relicId in relicIds) {
				sb.Append(relicId).Append(Delimiter);
			}

			PersistentData.SaveData(SeenRelicKey, sb.ToString());
		}

		private static void CleanUpLocalStorage () {
			string allSeenRelics = PersistentData.LoadData<string>(SeenRelicKey);
			if (string.IsNullOrEmpty(allSeenRelics)) {
				return;
			}

			// A GUID plus delimiter is 37 characters, so pruning starts once seven entries (259
			// characters) are stored.
			if (allSeenRelics.Length < 256) {
				return;
			}

			LpClient.Alliance.OwnAllianceDataCache cache = ClientCache.AllianceCache.OwnAllianceData;
			StringBuilder sb = new StringBuilder();
			string[] seenRelics = allSeenRelics.Split(new[] { Delimiter }, StringSplitOptions.RemoveEmptyEntries);

			// Keeps only relics the own-alliance cache still returns; every entry must parse as a
			// GUID.
			foreach (string seenRelic in seenRelics) {
				Guid relicId = new Guid(seenRelic);
				if (cache.GetRelicById(relicId) == null) {
					continue;
				}


				sb.Append(seenRelic).Append(Delimiter);
			}

			PersistentData.SaveData(SeenRelicKey, sb.ToString());
		}
	}
}
