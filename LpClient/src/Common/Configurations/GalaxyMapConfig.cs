/*
 * Exposes galaxy map sizes through one shared instance. Every property reads GalaxyMapConstant
 * from Conf.Instance on each access, so the values follow whatever that object holds. The derived
 * values square side lengths to get counts, or multiply a slot count by GridSize_UnityUnit to get
 * sizes in Unity units.
 */
using Common.Constants;

namespace Common.Configurations
{
    /// <summary>
    /// Container class for all GalaxiMap related constants
    /// Gives easy access for some constant calculations
    /// </summary>
    public class GalaxyMapConfig
    {
        private static readonly GalaxyMapConfig instance = new GalaxyMapConfig();

        public static GalaxyMapConfig Instance
        {
            get { return instance; }
        }

        public GalaxyMapConstant GalaxyMapConstant
        {
            get { return Conf.Instance.GalaxyMapConstant; }
        }

        public int NumberOfSlotsInArea
        {
            get { return GalaxyMapConstant.AreaSize_SlotUnit * GalaxyMapConstant.AreaSize_SlotUnit; }
        }

        public int ClusterSize_AreaUnit
        {
            // Integer division truncates: 50 slots per cluster side and 8 per area side give 6
            // areas per side. An AreaSize_SlotUnit of 0 throws DivideByZeroException.
            get { return ClusterSize_SlotUnit / AreaSize_SlotUnit; }
        }

        public int ClusterSize_SlotUnit
        {
            get { return GalaxyMapConstant.ClusterSize_SlotUnit; }
        }

        public float ClusterSize_UnityUnit
        {
            get { return GalaxyMapConstant.GridSize_UnityUnit * ClusterSize_SlotUnit; }
        }

        public int AreaSize_SlotUnit
        {
            get { return GalaxyMapConstant.AreaSize_SlotUnit; }
        }

        public float AreaSize_UnityUnit
        {
            get { return GalaxyMapConstant.GridSize_UnityUnit*AreaSize_SlotUnit; }
        }

        public int NumberOfAreasInCluster
        {
            get { return ClusterSize_AreaUnit*ClusterSize_AreaUnit; }
        }
    }
}
