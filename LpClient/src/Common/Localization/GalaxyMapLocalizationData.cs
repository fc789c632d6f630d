using CommonData.TypeEnums;

namespace Common.Localization
{
    /// <summary>
    /// Texts of the galaxy map and the names of its object types.
    /// </summary>
    public class GalaxyMapLocalizationData
    {
        public string ConqueredPlayer { get; set; }
        public GalaxyObjectLocalizationData[] GalaxyObjects { get; set; }

        /// <summary>
        /// Returns an empty entry rather than null when the type has none.
        /// </summary>
        public GalaxyObjectLocalizationData GetGalaxyObject(GalaxyObjectType type)
        {
            return LocalizationPackage.GetLocalizationOfType(type, GalaxyObjects, t => t.Type == type);
        }
    }
}
