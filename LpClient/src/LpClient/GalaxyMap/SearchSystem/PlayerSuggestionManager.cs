/*
 * Keeps three player lists used by galaxy search: recently suggested players with the time each
 * was suggested, current targets with their cluster and area, and undefeated target ids. All three
 * live in one static in-memory cache backed by a single XML string in persistent data. The cache
 * is built on first access from that string, or as empty lists when nothing is stored. Each
 * mutating method edits the cached lists and then rewrites the whole XML string, so storage
 * matches the cache after each such call. Suggestions expire after a configured number of hours
 * and are pruned whenever IsPlayerSuggested is asked.
 */
using Common.Constants;
using LpClient.GalaxyMap.Manager;
using LpClient.Network;
using LpClient.Utility.Generic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace LpClient.GalaxyMap.SearchSystem
{
    public class PlayerSuggestionManager
    {
        /// <summary>
        /// Persistent-data key under which the whole database is stored as one XML string;
        /// ClearPlayerSuggestionDatabase writes an empty string here.
        /// </summary>
        public const string SuggestedPlayerKey = "SuggestedPlayer";

        /// <summary>
        /// In-memory cache shared by every static member; null means not yet loaded or just
        /// cleared, and the SuggestedPlayerDatabase property rebuilds it on the next access.
        /// </summary>
        static DeserializedSuggestedPlayerDatabase _suggestedPlayerDatabase;

        /// <summary>
        /// Loads lazily on first access and again after a clear; later reads and writes go through
        /// the cached lists, so the stored string is only read when the cache is empty.
        /// </summary>
        static DeserializedSuggestedPlayerDatabase SuggestedPlayerDatabase
        {
            get
            {
                if (_suggestedPlayerDatabase == null)
                {
                    string suggestedPlayerDatabaseXml = PersistentData.LoadData<string>(SuggestedPlayerKey);

                    // A null or empty stored string, such as the one ClearPlayerSuggestionDatabase
                    // writes, gives fresh empty lists instead of a parse.
                    if (!string.IsNullOrEmpty(suggestedPlayerDatabaseXml))
                    {
                        // The XML holds the array-based SuggestedPlayerDatabase shape; its arrays
                        // are copied into lists below so the rest of the class can add and remove
                        // in place.
                        var serializer = new XmlSerializer(typeof(SuggestedPlayerDatabase));
                        object result;

                        using (TextReader reader = new StringReader(suggestedPlayerDatabaseXml))
                        {
                            result = serializer.Deserialize(reader);
                        }

                        var suggestedPlayerDatabaseSerialized = result as SuggestedPlayerDatabase;

                        // Deserialize returns object; if it is not a SuggestedPlayerDatabase the
                        // load throws and the cache stays null, so the next access tries the load
                        // again.
                        if (suggestedPlayerDatabaseSerialized == null)
                        {
                            throw new InvalidOperationException("Cannot load Suggested Player Database from Persistent Data");
                        }

                        _suggestedPlayerDatabase = new DeserializedSuggestedPlayerDatabase
                        {
                            CurrentTargetPlayers = suggestedPlayerDatabaseSerialized.CurrentTargetPlayers.ToList(),
                            SuggestedPlayers = suggestedPlayerDatabaseSerialized.SuggestedPlayers.ToList(),
                            UndefeatedTargets = suggestedPlayerDatabaseSerialized.UndefeatedTargets.ToList()
                        };
                    }
                    else
                    {
                        _suggestedPlayerDatabase = new DeserializedSuggestedPlayerDatabase
                        {
                            CurrentTargetPlayers = new List<TargetPlayer>(),
                            SuggestedPlayers = new List<SuggestedPlayer>(),
                            UndefeatedTargets = new List<Guid>()
                        };
                    }
                }

                return _suggestedPlayerDatabase;
            }
        }

        /// <summary>
        /// These counts read through the lazy property, so the first call to any of them may
        /// trigger the load from persistent data.
        /// </summary>
        public static int GetCurrentTargetPlayersCount
        {
            get
            {
                return SuggestedPlayerDatabase.CurrentTargetPlayers.Count;
            }
        }

        public static int GetSuggestedPlayersCount
        {
            get
            {
                return SuggestedPlayerDatabase.SuggestedPlayers.Count;
            }
        }

        public static int GetUndefeatedTargetsCount
        {
            get
            {
                return SuggestedPlayerDatabase.UndefeatedTargets.Count;
            }
        }

        /// <summary>
        /// Read from configuration on each use, so a changed value applies at the next cleanup
        /// without reloading the database.
        /// </summary>
        static int SuggestionExpirationTimeHours
        {
            get
            {
                return Conf.Instance.CampaignConstant.PlayerSearchParams.PlayerSuggestionExpirationTimeHours;
            }
        }

        /// <summary>
        /// Appends without checking for an existing entry, so one player can hold several entries
        /// with different times; IsPlayerSuggested stays true until the last of them expires.
        /// </summary>
        public static void MarkPlayerAsSuggested(Guid playerId)
        {
            SuggestedPlayerDatabase.SuggestedPlayers.Add(new SuggestedPlayer
            {
                PlayerId = playerId,
                DateSuggested = ServerTime.UtcNow
            });

            UpdateSuggestedPlayerDatabase();
        }

        /// <summary>
        /// Pruning runs first and itself rewrites persistent data, so this query costs a storage
        /// write on every call.
        /// </summary>
        public static bool IsPlayerSuggested(Guid playerId)
        {
            CleanUpOldSuggestedPlayers();

            return SuggestedPlayerDatabase.SuggestedPlayers.Any(suggestedPlayer => playerId == suggestedPlayer.PlayerId);
        }

        static void CleanUpOldSuggestedPlayers()
        {
            var suggestedPlayers = SuggestedPlayerDatabase.SuggestedPlayers;

            // Walks from the end so RemoveAt only shifts entries already checked; a forward loop
            // would skip the entry after each removal.
            for (var i = suggestedPlayers.Count - 1; i >= 0; i--)
            {
                // An entry expires when strictly more than the configured hours have passed: with
                // 24 hours, one suggested 25 hours ago is removed, while one suggested exactly 24
                // hours ago is kept.
                if (ServerTime.UtcNow - suggestedPlayers[i].DateSuggested > TimeSpan.FromHours(SuggestionExpirationTimeHours))
                {
                    suggestedPlayers.RemoveAt(i);
                }
            }

            // Saves even when nothing was removed.
            UpdateSuggestedPlayerDatabase();
        }

        /// <summary>
        /// Clears the stored string and drops the in-memory cache, so the next access starts from
        /// empty lists.
        /// </summary>
        public static void ClearPlayerSuggestionDatabase()
        {
            // Both steps are needed: clearing only the cache would reload the old XML on the next
            // access, and clearing only storage would leave the old lists in memory.
            PersistentData.SaveData(SuggestedPlayerKey, string.Empty);
            _suggestedPlayerDatabase = null;
        }

        /// <summary>
        /// No check for an existing entry for the same player; duplicates are kept, and
        /// RemoveCurrentTargetPlayer removes only one per call.
        /// </summary>
        public static void AddCurrentTargetPlayer(Guid clusterId, int areaId, Guid playerId)
        {
            SuggestedPlayerDatabase.CurrentTargetPlayers.Add(new TargetPlayer
            {
                ClusterId = clusterId,
                AreaId = areaId,
                PlayerId = playerId
            });

            UpdateSuggestedPlayerDatabase();
        }

        public static void RemoveCurrentTargetPlayer(Guid playerId)
        {
            var currentTargetPlayers = SuggestedPlayerDatabase.CurrentTargetPlayers;

            for (var i = 0; i < currentTargetPlayers.Count; i++)
            {
                var currentTargetPlayer = currentTargetPlayers[i];
                // Only the first matching entry is removed, together with its galaxy bookmark; the
                // break also stops the index loop from continuing over a list that has just
                // shifted.
                if (currentTargetPlayer.PlayerId == playerId)
                {
                    currentTargetPlayers.RemoveAt(i);
                    SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.RemoveGalaxyBookmark(playerId);
                    break;
                }
            }

            // Persists even when no entry matched, in which case no bookmark is touched.
            UpdateSuggestedPlayerDatabase();
        }

        public static bool IsTargetPlayer(Guid targetId)
        {
            return SuggestedPlayerDatabase.CurrentTargetPlayers.Any(currentTargetPlayer => currentTargetPlayer.PlayerId == targetId);
        }

        public static void AddUndefeatedPlayer(Guid playerId)
        {
            // Unlike the other two lists, undefeated ids are kept unique, so adding an id already
            // present changes nothing but still rewrites storage.
            if (SuggestedPlayerDatabase.UndefeatedTargets.Contains(playerId) == false)
            {
                SuggestedPlayerDatabase.UndefeatedTargets.Add(playerId);
            }

            UpdateSuggestedPlayerDatabase();
        }

        public static void RemoveUndefeatedPlayer(Guid playerId)
        {
            // List.Remove drops only the first occurrence, which with unique ids is the only one;
            // a missing id is ignored.
            SuggestedPlayerDatabase.UndefeatedTargets.Remove(playerId);

            UpdateSuggestedPlayerDatabase();
        }

        public static bool IsPlayerUndefeated(Guid playerId)
        {
            return SuggestedPlayerDatabase.UndefeatedTargets.Contains(playerId);
        }

        public static void ClearUndefeatedPlayer()
        {
            SuggestedPlayerDatabase.UndefeatedTargets.Clear();

            UpdateSuggestedPlayerDatabase();
        }

        /// <summary>
        /// Returns the cached list itself, not a copy; changes a caller makes through it reach
        /// persistent data only when some other method here saves.
        /// </summary>
        public static List<TargetPlayer> CurrentTargetPlayers
        {
            get { return SuggestedPlayerDatabase.CurrentTargetPlayers; }
        }

        public static bool HasCurrentTargetPlayers
        {
            get { return SuggestedPlayerDatabase.CurrentTargetPlayers != null && SuggestedPlayerDatabase.CurrentTargetPlayers.Count > 0; }
        }

        /// <summary>
        /// Snapshots all three lists into arrays in the serializable shape and saves the full XML
        /// under SuggestedPlayerKey, so every change rewrites the whole database, not just the list
        /// that changed.
        /// </summary>
        static void UpdateSuggestedPlayerDatabase()
        {
            var suggestedPlayerDatabase = new SuggestedPlayerDatabase
            {
                SuggestedPlayers = SuggestedPlayerDatabase.SuggestedPlayers.ToArray(),
                UndefeatedTargets = SuggestedPlayerDatabase.UndefeatedTargets.ToArray(),
                CurrentTargetPlayers = SuggestedPlayerDatabase.CurrentTargetPlayers.ToArray()
            };

            var suggestedPlayerDatabaseSerialized = SerializeSuggestedPlayerDatabase(suggestedPlayerDatabase);
            PersistentData.SaveData(SuggestedPlayerKey, suggestedPlayerDatabaseSerialized);
        }

        static string SerializeSuggestedPlayerDatabase(SuggestedPlayerDatabase toSerialize)
        {
            // The serializer is built from the runtime type, which for the objects built in
            // UpdateSuggestedPlayerDatabase is SuggestedPlayerDatabase, the same type the loader
            // deserializes.
            var serializer = new XmlSerializer(toSerialize.GetType());

            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, toSerialize);

                return writer.ToString();
            }
        }
    }

    /// <summary>
    /// In-memory working form with mutable lists; this form is never serialized directly.
    /// </summary>
    public class DeserializedSuggestedPlayerDatabase
    {
        public List<SuggestedPlayer> SuggestedPlayers { get; set; }
        public List<TargetPlayer> CurrentTargetPlayers { get; set; }
        public List<Guid> UndefeatedTargets { get; set; }
    }

    /// <summary>
    /// Array-based form used for the XML round trip; XmlSerializer writes and reads its public
    /// read-write properties.
    /// </summary>
    public class SuggestedPlayerDatabase
    {
        public SuggestedPlayer[] SuggestedPlayers { get; set; }
        public TargetPlayer[] CurrentTargetPlayers { get; set; }
        public Guid[] UndefeatedTargets { get; set; }
    }

    /// <summary>
    /// A current target with the cluster and area it was targeted in; lookups and removal match on
    /// PlayerId only.
    /// </summary>
    public class TargetPlayer
    {
        public Guid ClusterId { get; set; }
        public int AreaId { get; set; }
        public Guid PlayerId { get; set; }
    }

    /// <summary>
    /// DateSuggested is set from ServerTime.UtcNow and compared against it during cleanup.
    /// </summary>
    public class SuggestedPlayer
    {
        public Guid PlayerId { get; set; }
        public DateTime DateSuggested { get; set; }
    }
}
