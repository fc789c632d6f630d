using System.Xml.Serialization;
using SubServerCommon.Utilities;

namespace Common.Constants
{
    /// <summary>
    /// Balancing values for generating galaxy map areas and clusters; "_SlotUnit" sizes are counted
    /// in map slots, "_UnityUnit" sizes in Unity world units.
    /// </summary>
    public class GalaxyMapConstant : ConfigBase
    {
        public GalaxyMapConstant() { }

        public int AllianceCount { get; set; }

        /// <summary>
        /// Size of one area, counted in slots rather than world units.
        /// </summary>
        public int AreaSize_SlotUnit { get; set; }

        public int ClusterSize_SlotUnit { get; set; }

        /// <summary>
        /// Amount of planets that are generated for one empty area in the galaxy.
        /// </summary>
        public int EmptyCount { get; set; }

        /// <summary>
        /// Events are hostiles destroyed by players. Those are planets and not areas. Amount of event planets is generated for one area.
        /// </summary>
        public int EventCount { get; set; }

        /// <summary>
        /// See EmptyCount variable comment.
        /// </summary>
        public int RelayCount { get; set; }

        /// <summary>
        /// World-space size of one grid cell; the slot counts above are converted to positions
        /// through this value.
        /// </summary>
        public float GridSize_UnityUnit { get; set; }

        public float PaddingSize_UnityUnit { get; set; }

        /// <summary>
        /// Number of planets placed in a normal area, as opposed to the EmptyCount, EventCount and
        /// RelayCount areas.
        /// </summary>
        public int PlanetsInArea { get; set; }

        /// <summary>
        /// Defines how many players are assigned to a cluster through
        /// creating a new player / player quitting an alliance.
        /// Amount of players can grow higher if players
        /// occupy B.O.T.S planets or Join/Create alliances in
        /// the cluster.
        /// </summary>
        [XmlComment(Value = "Defines how many players are assigned to a cluster through creating a new player / player quitting an alliance. Amount of players can grow higher if players occupy B.O.T.S planets or Join/Create alliances in the cluster.")]
        public int PlayersInCluster { get; set; }

        /// <summary>
        /// Defines how long after scouting player does not need to spend drones
        /// in order to scout that same planet again
        /// </summary>
        [XmlComment(Value = "Defines how long after scouting player does not need to spend drones in order to scout that same planet again")]
        public int ScoutExpirationMinutes { get; set; }
    }
}
